/*
 * Checks the rules beneath the stickers directly on the project's managers: which list a mask sits
 * in, how masks are made, reused, hidden and destroyed, and what the config returns. It also
 * checks the face-action, timing and filter maths, fed with hand-made tracker results. The
 * PlayerTest constructor has loaded the scene, so the ResManager singleton and its managers exist
 * before any call. Several checks run a frame after a destroy, because Unity removes destroyed
 * objects only at the end of a frame.
 */
using UnityEngine;
using Xunit;
using Item = ConfigRes.MaskItem;

// The rules, branches and error paths under the jobs, through the project's own classes.
public class RuleTests : PlayerTest
{
    static ResManager Res
    {
        get { return ResManager.Instance; }
    }

    /// <summary>
    /// Runs frames without filming, where only Time.time needs to move on.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.RunFrame();
        }
    }

    [Fact]
    public void AMaskSitsInOneGroupAtATime()
    {
        // A new mask starts on the show list, and moving it between the show and enslaved lists
        // removes it from the other, so the two never share a mask.
        MaskBase bird = Res.CreateSingleMask(Item.Bird, FaceType.SingleFace);
        Assert.True(Res.IsMaskOnShowList(bird));
        Res.AddMaskToEnslavedGroup(bird);
        Assert.True(Res.IsMaskOnEnslavedList(bird));
        Assert.False(Res.IsMaskOnShowList(bird));
        Res.AddMaskToShowGroup(bird);
        Assert.True(Res.IsMaskOnShowList(bird));
        Assert.False(Res.IsMaskOnEnslavedList(bird));
    }

    [Fact]
    public void ShowEnslavedModelKeepsTheKeyAndNullsTheOtherSide()
    {
        MaskBase bird = Res.CreateSingleMask(Item.Bird, FaceType.SingleFace);
        // Through the ref, the mask is hidden and moved to the enslaved list, while GetMaskControl
        // still finds it by its item.
        Res.ShowEnslavedModel(ref bird, false);
        Assert.False(Res.IsMaskOnShowList(bird));
        Assert.True(Res.IsMaskOnEnslavedList(bird));
        Assert.Same(bird, Res.GetMaskControl(Item.Bird));
        Assert.False(bird.gameObject.activeSelf);

        Res.ShowEnslavedModel(ref bird, true);
        Assert.True(Res.IsMaskOnShowList(bird));
        Assert.False(Res.IsMaskOnEnslavedList(bird));
        Assert.True(bird.gameObject.activeSelf);

        // For an item with no mask, the overload taking an item returns null and creates none.
        Assert.Null(Res.ShowEnslavedModel(Item.Lion, true));
        Assert.Null(Res.GetMaskControl(Item.Lion));
    }

    [Fact]
    public void ClearCurShowMaskDestroysTheOthersAndKeepsAPermanentMaskHidden()
    {
        MaskBase bird = Res.CreateSingleMask(Item.Bird, FaceType.SingleFace);
        MaskBase lion = Res.CreateSingleMask(Item.Lion, FaceType.SingleFace);
        // A permanent mask survives ClearCurShowMask, hidden on the enslaved list, while the bird
        // is destroyed.
        lion.SetCreateState(CreateState.CreatePermanent);
        Res.ShowFaceMask(true);

        Res.ClearCurShowMask(false);
        Player.RunFrame();
        // Compared with == because Unity's overload reports a destroyed object as null although
        // the reference is not null, which Assert.Null would see.
        Assert.True(bird == null);
        Assert.Null(Res.GetMaskControl(Item.Bird));
        Assert.False(lion == null);
        Assert.False(lion.gameObject.activeSelf);
        Assert.True(Res.IsMaskOnEnslavedList(lion));
    }

    [Fact]
    public void ModelParentIsFaceMaskForOneFaceAndFaceMask2Else()
    {
        // Only SingleFace uses FaceMask; other face types, NoneFace included, go to FaceMask2.
        Assert.Equal("FaceMask", Res.GetModelParent(FaceType.SingleFace).name);
        Assert.Equal("FaceMask2", Res.GetModelParent(FaceType.DoubleFace).name);
        Assert.Equal("FaceMask2", Res.GetModelParent(FaceType.NoneFace).name);
    }

    [Fact]
    public void ASecondFaceCopyIsMadeWithTwoFacesAndHiddenWithOne()
    {
        Film("face", 3);
        // Chosen with one face, so no second copy exists; two faces create it under FaceMask2, and
        // going back to one face hides it on the enslaved list while the first copy stays shown.
        Send("Record", "stickerSelected", "06_rabbitear");
        Assert.Null(Mask(Item.Rabbitear2));

        Film("two_faces", 2);
        Assert.True(Shown(Item.Rabbitear2));
        Assert.Equal("FaceMask2", Mask(Item.Rabbitear2).transform.parent.name);

        Film("face", 2);
        Assert.False(Shown(Item.Rabbitear2));
        Assert.True(Res.IsMaskOnEnslavedList(Mask(Item.Rabbitear2)));
        Assert.True(Shown(Item.Rabbitear));
    }

    [Fact]
    public void ConfigReadsEachKeyFromMaskconfig()
    {
        // Missing values come back empty: no particles gives "", no bound models an empty array,
        // and the NULL item an empty audio name.
        Assert.Equal(2, ConfigRes.GetMaskType(Item.Rabbitear2));
        Assert.Equal(3, ConfigRes.GetMaskType(Item.PvzOri));
        Assert.Equal(2, ConfigRes.GetMaskCreateState(Item.PvzOri));
        Assert.Equal("floralhoop", ConfigRes.GetMaskAudio(Item.FloralHoop2));
        Assert.Equal(ConfigRes.GetMaskShader(Item.ChiHuaHua), ConfigRes.GetMaskShader(Item.Tear));
        Assert.Equal("", ConfigRes.GetMaskPartitle(Item.Bird));
        Assert.Equal(new[] { "PvzOri" }, ConfigRes.GetMaskBindModel(Item.Pvz));
        Assert.Empty(ConfigRes.GetMaskBindModel(Item.Bird));
        Assert.Equal("", ConfigRes.GetMaskAudio(Item.NULL));
    }

    [Fact]
    public void ModelManagerLoadsAPrefabOnceAndReusesAnExistingMask()
    {
        ModelManager models = Res.ModelMgr;
        // Creating a mask for an item that already has one returns it, so only one Bird exists;
        // destroying reports true once, then false.
        Assert.Same(models.LoadModel(Item.Bird), models.FindModel(Item.Bird));
        MaskBase bird = models.CreateMask(Item.Bird);
        Assert.Same(bird, models.CreateMask(Item.Bird));
        Assert.Single(GameObject.Find("FaceMask").GetComponentsInChildren<Bird>(true));
        Assert.True(models.DestroyModel(Item.Bird));
        Assert.False(models.DestroyModel(Item.Bird));
    }

    [Fact]
    public void WithoutAPrefabAnEmptyObjectStillGetsItsController()
    {
        // Lantern gets its controller on an empty object named after the item, on the show list
        // but inactive.
        MaskBase lantern = Res.ModelMgr.CreateMask(Item.Lantern);
        Assert.IsType<Lantern>(lantern);
        Assert.Equal("Lantern", lantern.name);
        Assert.Equal(Item.Lantern, lantern.MaskItem);
        Assert.True(Res.IsMaskOnShowList(lantern));
        Assert.False(lantern.gameObject.activeSelf);
    }

    [Fact]
    public void AMaskControlledByOthersStartsHiddenInTheEnslavedGroup()
    {
        // A mask controlled by another starts hidden on the enslaved list, here under FaceMask2
        // because DoubleFace was asked for.
        MaskBase ori = Res.ModelMgr.CreateMask(Item.PvzOri, FaceType.DoubleFace);
        Assert.True(ori.IsControlByOthers());
        Assert.True(Res.IsMaskOnEnslavedList(ori));
        Assert.False(ori.gameObject.activeSelf);
        Assert.Equal("FaceMask2", ori.transform.parent.name);
    }

    [Fact]
    public void ModelStateDeadlineIsAbsolute()
    {
        ModelState state = new ModelState();
        state.Init();
        // The deadline is an absolute Time.time, one second ahead; the test relies on 25 frames
        // carrying Time.time past it.
        state.AddModelWaitTime("wait", Time.time + 1);
        Assert.True(state.IsModelTimerStart("wait"));
        Assert.False(state.IsModelTimeOut("wait"));
        Frames(25);
        Assert.True(state.IsModelTimeOut("wait"));

        state.AddModelState("shown", ModelStateEnum.ShowPlay);
        Assert.True(state.IsModelShowOrPlay("shown"));
        Assert.False(state.IsModelHideOrStop("shown"));
        Assert.False(state.IsModelShowOrPlay("unknown") || state.IsModelHideOrStop("unknown"));
    }

    [Fact]
    public void NodIsAPitchRangeOverSixteen()
    {
        FaceAction action = new FaceAction();
        action.Init();
        // Pitch 10 then -6 spans 16, not a nod; -7 spans 17, over sixteen, so it nods, and a
        // repeat check on the same result is false.
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { pitch = 10 });
        Assert.False(action.CheckNodHead());
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { pitch = -6 });
        Assert.False(action.CheckNodHead());
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { pitch = -7 });
        Assert.True(action.CheckNodHead());
        Assert.False(action.CheckNodHead());
    }

    [Fact]
    public void ShakeCountsOnlyInsideItsThreeSeconds()
    {
        FaceAction action = new FaceAction();
        action.Init();
        // A yaw swing from -15 to 10 counts as a shake; the same swing spread over 80 frames falls
        // outside the three seconds.
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { yaw = -15 });
        Assert.False(action.CheckShakeHead());
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { yaw = 10 });
        Assert.True(action.CheckShakeHead());

        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { yaw = -15 });
        action.CheckShakeHead();
        Frames(80);
        action.SetTrackResult(new TrackerSDK.st_mobile_106_t { yaw = 10 });
        Assert.False(action.CheckShakeHead());
    }

    [Fact]
    public void AngleCacheAveragesTheLastThree()
    {
        AngleCache cache = new AngleCache();
        // Adds (0,1,2), (3,4,5), (6,7,8) and (9,10,11); the last three are averaged, so yaw is
        // (3+6+9)/3 = 6, pitch 7 and roll 8.
        for (int i = 0; i < 4; i++)
        {
            cache.Add(new TrackAngles(i * 3, i * 3 + 1, i * 3 + 2));
        }
        TrackAngles average = cache.Average();
        Assert.Equal(3, cache.Count());
        Assert.Equal(6, average.yaw);
        Assert.Equal(7, average.pitch);
        Assert.Equal(8, average.roll);
    }

    [Fact]
    public void FiltersTakeTheFirstResultThenSmoothAndStartOver()
    {
        TransfromFilterAlgo pose = new TransfromFilterAlgo();
        Vector3[] first = { new Vector3(10, 0, 0), new Vector3(1, 2, 3), new Vector3(0, 1, 0) };
        Vector3[] next = { new Vector3(20, 0, 0), new Vector3(2, 2, 3), new Vector3(0, 1, 0) };
        // The first result is taken as it stands, giving X_Bar 1; the next moves it only partway
        // towards 2, and after ReInitData it is again taken as it stands, giving 2.
        pose.CalFacePositionFilter(first);
        Assert.Equal(1, pose.X_Bar);
        Assert.Equal(0, pose.pitch_Bar);
        pose.CalFacePositionFilter(next);
        Assert.InRange(pose.X_Bar, 1.1f, 1.9f);
        Assert.InRange(pose.pitch_Bar, 1f, 19.9f);
        pose.ReInitData();
        pose.CalFacePositionFilter(next);
        Assert.Equal(2, pose.X_Bar);

        ExpressionFilter expression = new ExpressionFilter();
        Algorithm algo = new Algorithm { MouthOpen = 50 };
        // Same pattern for the mouth: 50 as is, then 0 lands strictly between, then 30 as is after
        // ReInitData.
        expression.CalFaceExpressionFilter(algo);
        Assert.Equal(50, expression.Mouthopen_Bar);
        algo.MouthOpen = 0;
        expression.CalFaceExpressionFilter(algo);
        Assert.InRange(expression.Mouthopen_Bar, 1f, 49f);
        expression.ReInitData();
        algo.MouthOpen = 30;
        expression.CalFaceExpressionFilter(algo);
        Assert.Equal(30, expression.Mouthopen_Bar);
    }

    [Fact]
    public void AudioReusesAPlayingSourceUnderTheSameMaskAndMutesAll()
    {
        AudioManager audio = Res.AudioMgr;
        Transform one = new GameObject("one").transform, other = new GameObject("other").transform;
        // The same sound under the same parent returns the playing source; another parent gets a
        // new source as its child.
        AudioSource first = audio.Play(true, "bird", one);
        Assert.Same(first, audio.Play(true, "bird", one));
        AudioSource second = audio.Play(true, "bird", other);
        Assert.NotSame(first, second);
        Assert.Same(other, second.transform.parent);
        AudioSource lion = audio.Play(true, "lion", one);

        // Muting reaches every source; a second destroy of the same audio reports false.
        audio.MuteSound(true);
        Assert.True(second.mute && lion.mute);
        Assert.True(audio.DestroyAudio("lion"));
        Player.RunFrame();
        Assert.True(lion == null);
        Assert.False(audio.DestroyAudio("lion"));
    }

    [Fact]
    public void UILoadsOnceThenTogglesAndIsDestroyed()
    {
        UIManager ui = Res.UIResourceMgr;
        // The hint loads once under Canvas and is reused when shown again; DestroyUI removes it
        // after a frame.
        ui.ShowUI(Item.Pvz, "FingerSlide", true);
        GameObject hint = GameObject.Find("FingerSlide");
        Assert.Equal("Canvas", hint.transform.parent.name);
        ui.ShowUI(Item.Pvz, "FingerSlide", false);
        Assert.False(hint.activeSelf);
        ui.ShowUI(Item.Pvz, "FingerSlide", true);
        Assert.Same(hint, GameObject.Find("FingerSlide"));

        ui.DestroyUI(Item.Pvz);
        Player.RunFrame();
        Assert.True(hint == null);
    }

    [Fact]
    public void ShaderLoaderCachesWhatItFindsAndKeepsTheDefault()
    {
        ShaderLoader shaders = Res.ShaderMgr;
        // Shaders are cached by name, and the default is one object, the bright filter the plane
        // returns to.
        Shader magic = shaders.LoadShader(Item.Magic1);
        Assert.Equal("Custom/Magic1", magic.name);
        Assert.Same(magic, shaders.FindShader("Custom/Magic1"));
        Assert.Same(shaders.GetShaderDefault(), shaders.GetShaderDefault());
        Assert.Equal("Custom/Bright Filter", shaders.GetShaderDefault().name);
    }
}

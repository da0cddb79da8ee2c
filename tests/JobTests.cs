/*
 * Drives the app as the Android host would. Each test sends messages to scene objects by name,
 * films sample frames through the tracker, then checks masks, camera state, saved files and the
 * callback lines written to stdout. Every test starts from the scene the PlayerTest constructor
 * has already loaded and run for one frame, so a test only adds the steps it checks. Where a test
 * asserts that stderr is empty, a swallowed exception fails it.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Item = ConfigRes.MaskItem;

// One test a job of the app, through the scene as the example builds it.
public class JobTests : PlayerTest
{
    [Fact]
    public void StartCopiesTheModelStartsTrackerAndCameraAndTellsAndroid()
    {
        // The constructor's first frame has already run, so the copied model file, the tracker,
        // the playing front camera and the first callback are expected without filming anything.
        GameObject camera = GameObject.Find("3DCamera");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "track.tar")));
        Assert.True(camera.GetComponent<TrackerSDK>().isInit);
        Assert.True(Masker.Instance.webCameraData.curWebCamTex.isPlaying);
        Assert.True(Masker.Instance.IsCurCameraFront());
        Assert.True(camera.GetComponent<ColorBrightFilter>().through);
        Assert.NotNull(ResManager.Instance.ShaderMgr);
        Assert.Contains("Android: onUnityCompleted(", output.ToString());

        // A phone with one camera starts it as the front one.
        Player.cameraCount = 1;
        try
        {
            Scene.Load();
            Player.RunFrame();
        }
        finally
        {
            // Restored in finally, even if loading throws, so later tests in the same process see
            // two cameras again; they share the static Player state and run one at a time.
            Player.cameraCount = 2;
        }
        Assert.True(Masker.Instance.webCameraData.curWebCamTex.isPlaying);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void TheShownMaskFollowsTheFaceAndHidesWhenItIsLost()
    {
        Send("Record", "stickerSelected", "31_lantern");
        Film("face", 3);
        MaskBase lantern = Mask(Item.Lantern);
        Vector3 centred = lantern.transform.position;
        Assert.True(Shown(Item.Lantern));
        // The test compares with model position 0, not a fixed point, so any filter output passes;
        // NotEqual to zero rules out a mask left at the origin.
        Assert.Equal(Masker.Instance.algorithmData.GetModelPosition(0), centred);
        Assert.NotEqual(Vector3.zero, centred);

        // A second face shifts the first face's position, so the lantern must both move and still
        // equal model position 0.
        Film("two_faces", 3);
        Assert.Equal(Masker.Instance.algorithmData.GetModelPosition(0), lantern.transform.position);
        Assert.NotEqual(centred, lantern.transform.position);

        // One empty frame hides the mask; Shown treats a missing mask and an inactive one alike.
        Film("empty");
        Assert.False(Shown(Item.Lantern));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ChoosingAStickerMakesItAndItsBoundMasksAndAnUnknownOneNothing()
    {
        Film("face", 3);
        Send("Record", "stickerSelected", "11_bird");
        Assert.True(GameObject.Find("3DCamera").GetComponent<ColorBrightFilter>().enabled);
        // switchModel on the camera object chooses a sticker as stickerSelected does; the bound
        // particle mask arrives with Magic3 under FaceMask2, while the bird and the brightness
        // filter go.
        Send("3DCamera", "switchModel", "03_magic3");
        Film("face");
        Assert.True(Shown(Item.Magic3));
        Assert.True(Shown(Item.Magic3Particle));
        Assert.Equal("FaceMask2", Mask(Item.Magic3Particle).transform.parent.name);
        Assert.Null(Mask(Item.Bird));
        Assert.False(GameObject.Find("3DCamera").GetComponent<ColorBrightFilter>().enabled);
        Assert.True(GameObject.Find("DirectionalLight").activeSelf);

        // An unknown name makes no mask: after two frames nothing remains under FaceMask and the
        // plane is back on the default shader.
        Send("Record", "stickerSelected", "99_nothing");
        Film("face", 2);
        Assert.Null(Mask(Item.Magic3));
        Assert.Empty(GameObject.Find("FaceMask").GetComponentsInChildren<MaskBase>());
        Assert.Equal("Custom/Bright Filter", Plane.shader.name);
    }

    [Fact]
    public void SwitchingCameraPlaysTheOtherOneFlipsThePlaneAndClearsTheMasks()
    {
        Send("Record", "stickerSelected", "11_bird");
        Film("face", 3);
        // The front texture is kept so the test can prove the switch stops it, not only that some
        // texture plays.
        WebCamTexture front = Masker.Instance.webCameraData.curWebCamTex;

        Send("Record", "switchCameraRecord");
        Assert.False(Masker.Instance.IsCurCameraFront());
        Assert.True(Masker.Instance.webCameraData.curWebCamTex.isPlaying);
        Assert.False(front.isPlaying);
        Assert.Equal(87.22f, GameObject.Find("Plane").transform.localScale.y);
        Assert.Null(Mask(Item.Bird));
        Assert.Contains("Android: onSwitchCameraCompleted(", output.ToString());
    }

    [Fact]
    public void SwitchSoundMutesAndUnmutesTheStickersSound()
    {
        Send("Record", "stickerSelected", "11_bird");
        Film("face", 3);
        // The sound must already be playing before mute is toggled, so the checks below are about
        // mute alone; the camera's message mutes it and the Record object's message unmutes it.
        AudioSource sound = Part<AudioSource>(Mask(Item.Bird), "Sound_bird");
        Assert.True(sound.isPlaying);
        Assert.False(sound.mute);

        Send("3DCamera", "switchSound");
        Assert.True(sound.mute);
        Send("Record", "switchSoundRecord");
        Assert.False(sound.mute);
    }

    [Fact]
    public void SwipeUpReachesTheShownMasksAndOtherActionsDoNothing()
    {
        Send("Record", "stickerSelected", "32_pvz");
        Film("face", 3);
        Assert.True(Shown(Item.PvzOri));

        // A left action is ignored; only the upward swipe, sent here to the camera, hands over
        // from PvzOri to Pvz.
        Send("Record", "screenAction", "left");
        Assert.False(Shown(Item.Pvz));
        Send("3DCamera", "swipeUp");
        Assert.True(Shown(Item.Pvz));
        Assert.False(Shown(Item.PvzOri));
    }

    [Fact]
    public void TakePhotoSavesTheScreenWithTheWatermarkAndTellsAndroid()
    {
        Film("face", 2);
        Send("Record", "takePhoto");

        // The persistentDataPath is fresh for each test, so the single photo is at index 0; its
        // name carries a 14-digit stamp.
        string path = Directory.GetFiles(Application.persistentDataPath, "camo_*.png")[0];
        Assert.Matches(@"camo_\d{14}\.png$", path);
        Assert.Contains("Android: onSaveImageFinished(" + path + ")", output.ToString());
        Texture2D photo = new Texture2D(2, 2);
        Assert.True(photo.LoadImage(File.ReadAllBytes(path)));
        Assert.Equal(640, photo.width);
        Assert.Equal(480, photo.height);
        Assert.True(photo.GetPixel(320, 160).r > 0.8f);
        Assert.True(photo.GetPixel(20, 20).r < 0.1f);
        Assert.InRange(photo.GetPixel(600, 460).r, 0.4f, 0.6f);
    }

    [Fact]
    public void RecordScreenStartsAndStopsTheRecorderWithItsAttributes()
    {
        Send("Record", "recordScreen", "x");
        Assert.DoesNotContain("ShareREC", output.ToString());

        Send("Record", "recordScreen", "2");
        // The "2" message's Send runs one frame and five filmed frames follow, so the "3" message
        // reports 1 + 5 = 6 frames; the earlier "x" started nothing.
        Film("face", 5);
        Send("Record", "recordScreen", "3");
        Assert.Contains("ShareREC: recording started", output.ToString());
        Assert.Contains("ShareREC: recording stopped after 6 frames, text \"Angry Rebot\", score=5000, name=ShareREC Developer, brand=hehe!, level=10", output.ToString());
    }

    [Fact]
    public void TheCameraFilterAndSceneHelpers()
    {
        Film("face");
        Color face = ScreenCapture.Capture().GetPixel(320, 240);
        ColorBrightFilter filter = GameObject.Find("3DCamera").GetComponent<ColorBrightFilter>();
        filter.through = false;
        Film("face");
        Assert.Equal(face, ScreenCapture.Capture().GetPixel(320, 240));
        filter.updateColor(Color.white);
        Assert.Contains("_ColorRGB=RGBA(1.000, 1.000, 1.000, 1.000)", filter.colorFilter.ToString());

        // All helpers share one object and one material, so the checks below see their combined
        // effect over 2 and then 50 frames.
        GameObject helpers = new GameObject("helpers");
        Material material = helpers.AddComponent<Renderer>().material;
        helpers.AddComponent<ConstantRotator>().rotationSpeed = new Vector3(0, 0, 24);
        helpers.AddComponent<FixAstronautMask>();
        helpers.AddComponent<SetRenderQueue>();
        TranparencyGradual fade = helpers.AddComponent<TranparencyGradual>();
        fade.duration = 1;
        helpers.AddComponent<FlashLampControl>();
        helpers.AddComponent<AstronautControl>().rotateMask(1);
        Player.RunFrame();
        Assert.Equal(3000, material.renderQueue);
        Assert.Equal(180, helpers.transform.localEulerAngles.y, 2);
        Player.RunFrame();
        Assert.InRange(material.color.a, 0.01f, 0.1f);
        for (int i = 0; i < 48; i++)
        {
            Player.RunFrame();
        }
        Assert.Equal(Color.white, material.color);
        Assert.Equal(60, helpers.transform.localEulerAngles.x, 1);
        Assert.NotNull(GameObject.Find("FlashLampSmall(Clone)") ?? GameObject.Find("FlashLampMid(Clone)") ?? GameObject.Find("FlashLamp(Clone)"));

        // A 4 by 2 noise image gives 8 pixels, each grey with alpha equal to its channels.
        Color32[] noise = Noise.GenerateWhiteNoise(4, 2);
        Assert.Equal(8, noise.Length);
        Assert.All(noise, c => Assert.True(c.r == c.g && c.g == c.b && c.b == c.a));
    }
}

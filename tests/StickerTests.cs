/*
 * Checks each sticker's own reactions: a sticker is chosen by name through the Record object,
 * sample frames are filmed, and position, animation, sound, particles, shader values and timed
 * parts are checked. The constructor films three face frames first, so every sticker is chosen
 * while a face is already tracked. Frame counts matter, because several checks fall just before
 * and just after a timed window.
 */
using UnityEngine;
using Xunit;
using Item = ConfigRes.MaskItem;

// The stickers: one test a group of them, chosen with a face in frame, reacting as their code says to the sample frames.
public class StickerTests : PlayerTest
{
    public StickerTests()
    {
        Film("face", 3);
    }

    [Fact]
    public void FollowsTheFaceWithItsAnimationAndSound()
    {
        Send("Record", "stickerSelected", "13_ladyhat");
        Film("face", 2);
        MaskBase hat = Mask(Item.LadyHat);
        Assert.True(Shown(Item.LadyHat));
        Assert.Equal(Masker.Instance.algorithmData.GetModelPosition(0), hat.transform.position);
        Assert.True(hat.GetComponent<Animation>().isPlaying);
        Assert.True(Part<AudioSource>(hat, "Sound_ladyhat").isPlaying);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void CameraShaderTakesTheFacePointsEachFrame()
    {
        Send("Record", "stickerSelected", "02_magic1");
        Film("face", 2);
        TrackerSDK.cv_pointf_t nose = Masker.Instance.trackerData.getPoint(0, 43);
        Assert.Equal("Custom/Magic1", Plane.shader.name);
        // The plane's material takes nose point 43 as its centre, printed to three places, so the
        // check matches whatever the tracker found; with no face, the default shader returns.
        Assert.Contains(string.Format("_CenterX={0:F3} _CenterY={1:F3}", nose.x, nose.y), Plane.ToString());

        Film("empty");
        Assert.Equal("Custom/Bright Filter", Plane.shader.name);
    }

    [Fact]
    public void MouthOpenPlaysAndMouthClosedStops()
    {
        Send("Record", "stickerSelected", "27_helmet");
        Film("face", 2);
        ParticleSystem sparks = Mask(Item.Helmet).GetComponentInChildren<ParticleSystem>();
        Assert.False(sparks.isPlaying);

        // One open-mouth frame starts the sparks, and the closed face after it stops them.
        Film("face_open");
        Assert.True(sparks.isPlaying);
        Assert.NotNull(ResManager.FindChild(Mask(Item.Helmet).transform, "Sound_helmet"));
        Film("face");
        Assert.False(sparks.isPlaying);
    }

    [Fact]
    public void ExpressionMorphFollowsTheMouth()
    {
        Send("Record", "stickerSelected", "14_face");
        MegaMorph morph = null;
        foreach (string frame in new[] { "face", "face_open" })
        {
            Film(frame, 2);
            morph = Mask(Item.Face).GetComponent<MegaMorph>();
            // Channel 20 must hold the current mouth-open value for both frames, so it follows the
            // value rather than a fixed one.
            Assert.Contains(string.Format(" 20={0:F1}", Masker.Instance.algorithmData.FirstFaceAlgo.MouthOpen), morph.ToString());
        }
        Assert.True(Masker.Instance.algorithmData.FirstFaceAlgo.MouthOpen > 45.1f);
    }

    [Fact]
    public void BothOfMidRabbitsEyesSwing()
    {
        Send("Record", "stickerSelected", "08_midrabbit");
        Film("face", 2);
        Transform left = ResManager.FindChild(Mask(Item.MidRabbit).transform, "rabbit_L_eye").transform;
        Transform right = ResManager.FindChild(Mask(Item.MidRabbit).transform, "rabbit_R_eye").transform;
        Assert.Equal(270, right.localEulerAngles.y, 1);
        Assert.Equal(left.localEulerAngles.x, right.localEulerAngles.x, 1);
    }

    [Fact]
    public void NodShowsHillarysSuccessAndCrownForFiveSeconds()
    {
        Send("Record", "stickerSelected", "36_hillary");
        Film("face", 2);
        Assert.False(Shown(Item.HillarySuccess));

        // One raised-face frame is the nod; success and crown last through 118 more frames and are
        // gone within 4 more, so the window ends between 119 and 123 frames after the nod.
        Film("face_up");
        Assert.True(Shown(Item.HillarySuccess));
        Assert.True(ResManager.FindChild(Mask(Item.Hillary).transform, "wangguan_success").activeSelf);
        Film("face", 118);
        Assert.True(Shown(Item.HillarySuccess));
        Film("face", 4);
        Assert.False(Shown(Item.HillarySuccess));
        Assert.False(ResManager.FindChild(Mask(Item.Hillary).transform, "wangguan_success").activeSelf);
    }

    [Fact]
    public void HeadPitchTurnsTheAstronautsVisorAndLights()
    {
        Send("Record", "stickerSelected", "30_astronaut");
        Film("face", 2);
        MaskBase astronaut = Mask(Item.Astronaut);
        GameObject lightLeft = ResManager.FindChild(astronaut.transform, "lightLeft");
        // The light is switched off first, to show that the raised face is what turns it on.
        lightLeft.SetActive(false);

        Film("face_up");
        Assert.True(lightLeft.activeSelf);
        Assert.True(Part<AudioSource>(astronaut, "Sound_astronautclose").isPlaying);
        Film("face", 48);
        Assert.Equal(60, ResManager.FindChild(astronaut.transform, "Mask").transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void TwoFacesGetHillaryAndTrumpWithFlashLamps()
    {
        Send("Record", "stickerSelected", "40_hillaryvstrump");
        // Twelve two-face frames place each mask and a flash lamp clone; thirteen more frames
        // remove the lamp.
        Film("two_faces", 12);
        Assert.True(Shown(Item.Hillary));
        Assert.True(Shown(Item.Trump));
        Assert.Equal("FaceMask", Mask(Item.Hillary).transform.parent.name);
        Assert.Equal("FaceMask2", Mask(Item.Trump).transform.parent.name);
        GameObject lamp = GameObject.Find("FlashLampSmall(Clone)") ?? GameObject.Find("FlashLampMid(Clone)") ?? GameObject.Find("FlashLamp(Clone)");
        Assert.NotNull(lamp);
        Film("two_faces", 13);
        Assert.True(lamp == null);

        Film("face");
        Assert.True(Shown(Item.Hillary));
        Assert.False(Shown(Item.Trump));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ShakingBothHeadsStartsEachFlowersParticles()
    {
        Send("Record", "stickerSelected", "09_flower");
        Film("two_faces", 3);
        ParticleSystem first = Part<ParticleSystem>(Mask(Item.Flower), "Particle System");
        ParticleSystem second = Part<ParticleSystem>(Mask(Item.Flower2), "Particle System");
        // Turning left alone starts nothing; left then right is a shake, and each face gets its
        // own.
        Film("two_faces_left");
        Assert.False(first.isPlaying);
        Assert.False(second.isPlaying);

        Film("two_faces_right");
        Assert.True(first.isPlaying);
        Assert.True(second.isPlaying);
    }

    [Fact]
    public void PvzThrowsPumpkinsOnSwipesAndResetsAfterTheThirdHit()
    {
        Send("Record", "stickerSelected", "32_pvz");
        Film("face", 2);
        Assert.True(GameObject.Find("FingerSlide").activeSelf);
        MaskBase pvz = Mask(Item.Pvz);
        ParticleSystem thirdHit = Part<ParticleSystem>(pvz, "Particle System3-1");
        // Each swipe gets one plus 29 frames to play; the loop ends once the third hit's particles
        // play, within at most 60 swipes.
        for (int swipe = 0; swipe < 60 && !thirdHit.isPlaying; swipe++)
        {
            Send("Record", "screenAction", "up");
            Film("face");
            Assert.True(Shown(Item.Pvz));
            Assert.False(Shown(Item.PvzOri));
            Assert.True(Part<Animation>(pvz, "nangua").isPlaying);
            Film("face", 29);
        }
        Assert.True(thirdHit.isPlaying);

        // A hundred frames later, the sticker resets to PvzOri.
        Film("face", 100);
        Assert.False(Shown(Item.Pvz));
        Assert.True(Shown(Item.PvzOri));
        Assert.False(thirdHit.isPlaying);
    }
}

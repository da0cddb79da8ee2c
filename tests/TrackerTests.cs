/*
 * Checks the tracker results that face tracking rests on: face counts in the sample frames, how
 * raw points relate to getPoint on each camera, the first-frame check and the mouth-open value.
 */
using UnityEngine;
using Xunit;

// The rules face tracking rests on: the tracker's faces, the camera flips, the first frame and the mouth.
public class TrackerTests : PlayerTest
{
    static TrackerData Tracker
    {
        get { return Masker.Instance.trackerData; }
    }

    [Fact]
    public void FindsOneFaceTwoFacesOrNone()
    {
        Film("face");
        Assert.Equal(1, Tracker.GetCurFaceCount());
        Assert.False(Tracker.IsTwoFaceInScene());
        Film("two_faces");
        Assert.Equal(2, Tracker.GetCurFaceCount());
        Assert.True(Tracker.IsTwoFaceInScene());
        Assert.True(Tracker.GetFirstFaceResult().rect.right < Tracker.GetSecondFaceResult().rect.left);
        Film("empty");
        Assert.Null(Tracker.GetResult());
        Assert.True(Tracker.CheckLostFace());
    }

    [Fact]
    public void CameraFlipsInTrackerDataAreUndoneByGetPoint()
    {
        Film("face");
        TrackerSDK.cv_pointf_t flipped = Tracker.GetResultPoint(0)[104], own = Tracker.getPoint(0, 104);
        // The front camera's stored points are flipped on both axes, so x times 640 equals 640
        // minus the raw x; after the switch only y stays flipped.
        Assert.Equal(640 - flipped.x, own.x * 640, 3);
        Assert.Equal(480 - flipped.y, own.y * 480, 3);

        Send("Record", "switchCameraRecord");
        Film("face");
        flipped = Tracker.GetResultPoint(0)[104];
        own = Tracker.getPoint(0, 104);
        Assert.Equal(flipped.x, own.x * 640, 3);
        Assert.Equal(480 - flipped.y, own.y * 480, 3);
        Assert.Equal(90, Tracker.GetFirstFaceResult().roll);
    }

    [Fact]
    public void FirstFrameRefusesAnOffCentreFace()
    {
        Film("face");
        TrackerSDK.st_mobile_106_t face = Tracker.GetFirstFaceResult();
        // Cloned, so that moving point 46 leaves the tracker's stored result unchanged.
        face.points_array = (TrackerSDK.cv_pointf_t[])face.points_array.Clone();
        Assert.True(new Algorithm().CalculateInitialData(face));
        face.points_array[46].x = 100;
        Assert.False(new Algorithm().CalculateInitialData(face));
    }

    [Fact]
    public void MouthOpenIsLowClosedAndHighOpen()
    {
        Film("face", 2);
        Assert.True(Masker.Instance.algorithmData.FirstFaceAlgo.MouthOpen < 10);
        Film("face_open");
        Assert.True(Masker.Instance.algorithmData.FirstFaceAlgo.MouthOpen > 45.1f);
    }
}

/*
 * Drives a camera-image shader from landmarks of the first face each frame. It passes a center
 * point, two eye points, a face radius from the center-to-point-16 distance, the screen aspect
 * ratio, and two small circles sized from the eye distance. A nod plays the audio when nod
 * handling is on, and hiding the mask stops it.
 */
using UnityEngine;
using static TrackerSDK;
using Newtonsoft.Json;

public class Magic4 : MaskBase {


    void Awake() {

    }


    public override void OnUpdate() {
        base.OnUpdate();

        var _106Result = Masker.Instance.trackerData.GetFirstFaceResult();
        cv_pointf_t[] _points = _106Result.points_array;

        if(bDealNodeHead && faceAction.CheckNodHead()) {
            PlayAudio(true, false);
        }


        cv_pointf_t _centerPt = Masker.Instance.trackerData.getPoint(0, 45);
        cv_pointf_t _eyesLefPt = Masker.Instance.trackerData.getPoint(0, 52);
        cv_pointf_t _eyesRigPt = Masker.Instance.trackerData.getPoint(0, 61);
        cv_pointf_t _downPt = Masker.Instance.trackerData.getPoint(0, 16);


        Renderer _renderer = Masker.Instance.cameraRender;

        _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Magic4);

        _renderer.material.SetFloat("_CenterX", _centerPt.x);
        _renderer.material.SetFloat("_CenterY", _centerPt.y);
        _renderer.material.SetFloat("_EyeLeftX", _eyesLefPt.x);
        _renderer.material.SetFloat("_EyeLeftY", _eyesLefPt.y);
        _renderer.material.SetFloat("_EyeRightX", _eyesRigPt.x);
        _renderer.material.SetFloat("_EyeRightY", _eyesRigPt.y);


        // Straight-line distance plus a 0.03 margin: points (0.5, 0.4) and (0.5, 0.7) give 0.3 +
        // 0.03 = 0.33.
        float _faceRadius = Mathf.Sqrt(Mathf.Pow(_downPt.x - _centerPt.x, 2) + Mathf.Pow(_downPt.y - _centerPt.y, 2))+0.03f;
        _renderer.material.SetFloat ("faceradius", _faceRadius);
        _renderer.material.SetFloat ("facescale", 0.8f);
        // The cast makes the division floating point; integer division would turn 1920/1080 into 1
        // instead of about 1.78.
        _renderer.material.SetFloat ("aspectRatio", ((float)Screen.height/Screen.width));


        // Example: an eye_dist of 160 gives a radius of 0.2.
        float _radius = _106Result.eye_dist/800f;
        cv_pointf_t _pt1 = Masker.Instance.trackerData.getPoint(0, 105);
        cv_pointf_t _pt2 = Masker.Instance.trackerData.getPoint(0, 104);

        _renderer.material.SetFloat("_Radius", _radius);
        _renderer.material.SetFloat("_LeftCenterX", _pt1.x);
        _renderer.material.SetFloat("_LeftCenterY", _pt1.y);
        _renderer.material.SetFloat("_RightCenterX", _pt2.x);
        _renderer.material.SetFloat("_RightCenterY", _pt2.y);

    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
            PlayAudio(false, false);
        }

    }


}

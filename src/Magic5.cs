/*
 * Combines a mouth-driven sound, an eyebrow morph and a camera-image shader for the first face.
 * Each frame the sound starts when MouthOpen passes 45.1 and stops below 15.1, and values in
 * between leave it as it is. The eyebrow bar drives morph channel 1. Landmarks 49, 52 and 61 and
 * the face width from the base class then set the shader's center, eye points, ellipse radii,
 * scale and colors.
 */
using UnityEngine;

using static TrackerSDK;
using Newtonsoft.Json;

public class Magic5 : MagicMaskBase {
    
    MegaMorph shilaike_eye;


    void Awake() {

        shilaike_eye = gameObject.GetComponentInChildren<MegaMorph>();
    }


    public override void OnUpdate() {
        base.OnUpdate();

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if (_algo.MouthOpen > 45.1f) {
            PlayAudio(true, false);

        } else if (_algo.MouthOpen < 15.1f) {
            PlayAudio(false, false);
        }

        shilaike_eye.SetPercent(1, _algo.result_EyeBrow_bar);


        var _106Result = Masker.Instance.trackerData.GetFirstFaceResult();
        cv_pointf_t[] _points = _106Result.points_array;

        cv_pointf_t _centerPt = Masker.Instance.trackerData.getPoint(0, 49);
        cv_pointf_t _eyesLefPt = Masker.Instance.trackerData.getPoint(0, 52);
        cv_pointf_t _eyesRigPt = Masker.Instance.trackerData.getPoint(0, 61);


        Renderer _renderer = Masker.Instance.cameraRender;

        _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Magic5);

        _renderer.material.SetFloat("_CenterX", _centerPt.x);
        _renderer.material.SetFloat("_CenterY", _centerPt.y);
        _renderer.material.SetFloat("_EyeLeftX", _eyesLefPt.x);
        _renderer.material.SetFloat("_EyeLeftY", _eyesLefPt.y);
        _renderer.material.SetFloat("_EyeRightX", _eyesRigPt.x);
        _renderer.material.SetFloat("_EyeRightY", _eyesRigPt.y);

        float _width = GetFaceWidth();
        // Wide, flat ellipse: a face width of 0.3 gives radii of 0.6 and 0.1.
        _renderer.material.SetFloat("_RadiusX", _width*2);
        _renderer.material.SetFloat("_RadiusY", _width / 3f);
        _renderer.material.SetFloat("_Scale", 0.4f);

        // The mask color is (10, 60, 0) on the 0–255 scale, divided by 255 because Color takes
        // components from 0 to 1.
        _renderer.material.SetColor("_ColorMask", new Color(10f/255f, 60f/255f, 0f, 1f));
        _renderer.material.SetColor("_ColorRGB", new Color(1f, 1f, 1f, 1f));

        // The radius is zero here, so the two circle centers from points 105 and 104 are passed
        // with no size.
        float _radius = 0;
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
        }

    }

}

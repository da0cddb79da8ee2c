/*
 * Feeds a face shader with normalized landmark positions of the first face instead of raw pixel
 * values. Each point is divided by the image size so both axes run from 0 to 1, and Y is mirrored
 * for the back camera. The results go to the shader as a center, eye points, an ellipse, face half
 * extents, a box around each eye and the mouth, and two circle centers. The shader is loaded from
 * the Magic4 entry every frame, before the values are set.
 */
using UnityEngine;

using static TrackerSDK;
using Newtonsoft.Json;

public class Magic7 : MagicMaskBase {


    void Awake() {

    }

    public override void OnUpdate() {
        base.OnUpdate();

        var _106Result = Masker.Instance.trackerData.GetFirstFaceResult();
        cv_pointf_t[] _points = _106Result.points_array;

        #region 获取各个点的位置
        // Dividing by the configured image size maps pixels to 0–1; with a height of 640, a Y of
        // 480 becomes 0.75.
        float _centerPtX = _points[49].x / ConfigRes.ImageWidth;
        float _centerPtY = _points[49].y / ConfigRes.ImageHeigth;
        float _eyesLefPtX = _points[52].x / ConfigRes.ImageWidth;
        float _eyesLefPtY = _points[52].y / ConfigRes.ImageHeigth;
        float _eyesRigPtX = _points[61].x / ConfigRes.ImageWidth;
        float _eyesRigPtY = _points[61].y / ConfigRes.ImageHeigth;

        // Point 44 is sent separately as the face center, apart from the ellipse center at point
        // 49.
        float _centerFacePtX = _points[44].x / ConfigRes.ImageWidth;
        float _centerFacePtY = _points[44].y / ConfigRes.ImageHeigth;

        float _leftEyeTopPtX = _points[53].x / ConfigRes.ImageWidth;
        float _leftEyeTopPtY = _points[53].y / ConfigRes.ImageHeigth;
        float _leftEyeBottomPtX = _points[57].x / ConfigRes.ImageWidth;
        float _leftEyeBottomPtY = _points[57].y / ConfigRes.ImageHeigth;
        float _leftEyeRightPtX = _points[55].x / ConfigRes.ImageWidth;
        float _leftEyeRightPtY = _points[55].y / ConfigRes.ImageHeigth;

        float _rightEyeTopPtX = _points[59].x / ConfigRes.ImageWidth;
        float _rightEyeTopPtY = _points[59].y / ConfigRes.ImageHeigth;
        float _rightEyeBottomPtX = _points[63].x / ConfigRes.ImageWidth;
        float _rightEyeBottomPtY = _points[63].y / ConfigRes.ImageHeigth;
        float _rightEyeLeftPtX = _points[58].x / ConfigRes.ImageWidth;
        float _rightEyeLeftPtY = _points[58].y / ConfigRes.ImageHeigth;

        float _mouthTopPtX = _points[86].x / ConfigRes.ImageWidth;
        float _mouthTopPtY = _points[86].y / ConfigRes.ImageHeigth;
        float _mouthBottomPtX = _points[94].x / ConfigRes.ImageWidth;
        float _mouthBottomPtY = _points[94].y / ConfigRes.ImageHeigth;
        float _mouthLeftPtX = _points[84].x / ConfigRes.ImageWidth;
        float _mouthLeftPtY = _points[84].y / ConfigRes.ImageHeigth;
        float _mouthRightPtX = _points[90].x / ConfigRes.ImageWidth;
        float _mouthRightPtY = _points[90].y / ConfigRes.ImageHeigth;
        #endregion

        // The back camera image is flipped vertically, so each normalized Y becomes 1 minus
        // itself: 0.75 turns into 0.25. X values are left as they are.
        if (!Masker.Instance.IsCurCameraFront()) {
            _centerPtY = 1f - _centerPtY;
            _eyesLefPtY = 1f - _eyesLefPtY;
            _eyesRigPtY = 1f - _eyesRigPtY;
            _centerFacePtY = 1f - _centerFacePtY;

            _leftEyeTopPtY = 1f - _leftEyeTopPtY;
            _leftEyeBottomPtY = 1f - _leftEyeBottomPtY;
            _leftEyeRightPtY = 1f - _leftEyeRightPtY;
            _rightEyeTopPtY = 1f - _rightEyeTopPtY;
            _rightEyeBottomPtY = 1f - _rightEyeBottomPtY;
            _rightEyeLeftPtY = 1f - _rightEyeLeftPtY;

            _mouthTopPtY = 1f - _mouthTopPtY;
            _mouthBottomPtY = 1f - _mouthBottomPtY;
            _mouthLeftPtY = 1f - _mouthLeftPtY;
            _mouthRightPtY = 1f - _mouthRightPtY;
        }

        Renderer _renderer = Masker.Instance.cameraRender;

        _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Magic4);

        _renderer.material.SetFloat("_CenterX", _centerPtX);
        _renderer.material.SetFloat("_CenterY", _centerPtY);
        _renderer.material.SetFloat("_EyeLeftX", _eyesLefPtX);
        _renderer.material.SetFloat("_EyeLeftY", _eyesLefPtY);
        _renderer.material.SetFloat("_EyeRightX", _eyesRigPtX);
        _renderer.material.SetFloat("_EyeRightY", _eyesRigPtY);

        // Face width comes from the base class; a width of 0.3 gives ellipse radii of 0.6 and 0.1.
        float _radius = GetFaceWidth();
        _renderer.material.SetFloat("_RadiusX", _radius * 2f);
        _renderer.material.SetFloat("_RadiusY", _radius / 3f);
        _renderer.material.SetFloat("_Scale", 0.4f);

        _renderer.material.SetFloat("_CenterFacePointX", _centerFacePtX);
        _renderer.material.SetFloat("_CenterFacePointY", _centerFacePtY);
        // Face width and height are halved here; with a width of 0.3 the shader receives 0.15.
        _renderer.material.SetFloat("_FaceWidth", _radius / 2);
        _renderer.material.SetFloat("_FaceHeigth", GetFaceHeigth() / 2);

        //눈가 사각형
        _renderer.material.SetFloat("_LeftEyeTopX", _leftEyeTopPtX);
        // Each eye box is given by three points: top, bottom and one side corner. The left eye
        // uses its right corner (55) and the right eye uses its left corner (58).
        _renderer.material.SetFloat("_LeftEyeTopY", _leftEyeTopPtY);
        _renderer.material.SetFloat("_LeftEyeBottomX", _leftEyeBottomPtX);
        _renderer.material.SetFloat("_LeftEyeBottomY", _leftEyeBottomPtY);
        _renderer.material.SetFloat("_LeftEyeRightX", _leftEyeRightPtX);
        _renderer.material.SetFloat("_LeftEyeRightY", _leftEyeRightPtY);
        _renderer.material.SetFloat("_RightEyeTopX", _rightEyeTopPtX);
        _renderer.material.SetFloat("_RightEyeTopY", _rightEyeTopPtY);
        _renderer.material.SetFloat("_RightEyeBottomX", _rightEyeBottomPtX);
        _renderer.material.SetFloat("_RightEyeBottomY", _rightEyeBottomPtY);
        _renderer.material.SetFloat("_RightEyeLeftX", _rightEyeLeftPtX);
        _renderer.material.SetFloat("_RightEyeLeftY", _rightEyeLeftPtY);

        //입가 사각형
        _renderer.material.SetFloat("_MouthTopX", _mouthTopPtX);
        // The mouth box takes all four points: top 86, bottom 94, left 84 and right 90.
        _renderer.material.SetFloat("_MouthTopY", _mouthTopPtY);
        _renderer.material.SetFloat("_MouthBottomX", _mouthBottomPtX);
        _renderer.material.SetFloat("_MouthBottomY", _mouthBottomPtY);
        _renderer.material.SetFloat("_MouthLeftX", _mouthLeftPtX);
        _renderer.material.SetFloat("_MouthLeftY", _mouthLeftPtY);
        _renderer.material.SetFloat("_MouthRightX", _mouthRightPtX);
        _renderer.material.SetFloat("_MouthRightY", _mouthRightPtY);

        // The circle radius is zero, so the two circle centers from points 105 and 104 are sent
        // without size. They get the same normalization and back-camera flip as the other points.
        float __radius = 0;
        float _pt1X = _points[105].x / ConfigRes.ImageWidth;
        float _pt1Y = _points[105].y / ConfigRes.ImageHeigth;
        float _pt2X = _points[104].x / ConfigRes.ImageWidth;
        float _pt2Y = _points[104].y / ConfigRes.ImageHeigth;
        if (!Masker.Instance.IsCurCameraFront()) {
            _pt1Y = 1f - _pt1Y;
            _pt2Y = 1f - _pt2Y;
        }

        _renderer.material.SetFloat("_Radius", __radius);
        _renderer.material.SetFloat("_LeftCenterX", _pt1X);
        _renderer.material.SetFloat("_LeftCenterY", _pt1Y);
        _renderer.material.SetFloat("_RightCenterX", _pt2X);
        _renderer.material.SetFloat("_RightCenterY", _pt2Y);

    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
        }

    }


}

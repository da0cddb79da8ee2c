/*
 * Runs a camera-image shader on the first face and adds a 3D tooth object that follows the chin
 * vertically. Each frame the mouth opening drives a sound and morph channel 0, and landmarks set
 * the shader's center, eyes and a tall ellipse. The raw pixel position of point 93 is cast as a
 * ray from the 3D camera, and the tooth moves by the change in the hit point's height between
 * hits. vecLastChinPos and vecLastPoint carry the last screen point and hit point across frames.
 */
using UnityEngine;

using static TrackerSDK;
using Newtonsoft.Json;


public class Magic6 : MagicMaskBase {
    GameObject emotooth;

    Camera cameraMain;

    MegaMorph guaiwu_mouth;

    Vector3 vecLastPoint = Vector3.zero;

    Vector2 vecLastChinPos = Vector2.zero;

    void Awake() {

        emotooth = ResManager.FindChild(transform, "emoyachi_20161114_01");

        // Awake needs an object named 3DCamera in the scene; the rays below are cast through its
        // camera.
        GameObject cameraObj = GameObject.Find("3DCamera");
        cameraMain = cameraObj.GetComponent<Camera>();

        guaiwu_mouth = gameObject.GetComponentInChildren<MegaMorph>();

    }


    public override void OnUpdate() {
        base.OnUpdate();

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if (_algo.MouthOpen > 45.1f) {
            PlayAudio(true, false);

        } else if (_algo.MouthOpen < 15.1f) {
            PlayAudio(false, false);
        }

        ExpressionFilter _expreAlgo = Masker.Instance.algorithmData.FirstFaceExpressionAlgo;
        // Mouthopen_Bar is scaled by 1.2, so a value of 50 opens the morph to 60.
        guaiwu_mouth.SetPercent(0, _expreAlgo.Mouthopen_Bar*1.2f);



        var _106Result = Masker.Instance.trackerData.GetFirstFaceResult();
        cv_pointf_t[] _points = _106Result.points_array;

        cv_pointf_t _centerPt = Masker.Instance.trackerData.getPoint(0, 44);
        cv_pointf_t _eyesLefPt = Masker.Instance.trackerData.getPoint(0, 52);
        cv_pointf_t _eyesRigPt = Masker.Instance.trackerData.getPoint(0, 61);

        float _chinCenterX = _points[93].x;
        float _chinCenterY = _points[93].y;
        // The back camera image is flipped vertically, so point 93's pixel Y is mirrored against
        // the image height.
        if (!Masker.Instance.IsCurCameraFront()) {
            _chinCenterY = ConfigRes.ImageHeigth - _chinCenterY;
        }


        Renderer _renderer = Masker.Instance.cameraRender;

        _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Magic6);

        _renderer.material.SetFloat("_CenterX", _centerPt.x);
        _renderer.material.SetFloat("_CenterY", _centerPt.y);
        _renderer.material.SetFloat("_EyeLeftX", _eyesLefPt.x);
        _renderer.material.SetFloat("_EyeLeftY", _eyesLefPt.y);
        _renderer.material.SetFloat("_EyeRightX", _eyesRigPt.x);
        _renderer.material.SetFloat("_EyeRightY", _eyesRigPt.y);

        float _width = GetFaceWidth();
        _renderer.material.SetFloat("_RadiusX", _width /3.5f);
        // A face width of 0.35 gives radii of 0.1 across and 0.3 down.
        _renderer.material.SetFloat("_RadiusY", _width/ 3.5f*3f);
        _renderer.material.SetFloat("_Scale", -0.5f);

        _renderer.material.SetColor("_ColorMask", new Color(0, 0f, 0f, 0f));
        _renderer.material.SetColor("_ColorRGB", new Color(179f/255f, 179f / 255f, 179f / 255f, 1f));

        // Recasts only when the chin's Y has moved more than one pixel since the last cast. The
        // stored x holds that Y, and the screen point uses chin Y as x and chin X as y.
        if (Mathf.Abs(vecLastChinPos.x - _chinCenterY) > 1f) {

            vecLastChinPos.x = _chinCenterY;
            vecLastChinPos.y = _chinCenterX;

            Ray _ray = cameraMain.ScreenPointToRay(vecLastChinPos);
            RaycastHit _hit;

            if (Physics.Raycast(_ray, out _hit)) {

                string _hitPtStr = string.Format(" x = {0} y = {1} z = {2}", _hit.point.x, _hit.point.y, _hit.point.z);
                Debug.Log("raycast hit name = " + _hit.transform.name + _hitPtStr);

                // A zero stored height means there is no earlier hit, so the first hit only
                // records its point. After that, a hit 0.05 higher than the last moves the tooth
                // up by 0.05 and keeps its x and z.
                if (Mathf.Abs(vecLastPoint.y) > 0.0001) {
                    float __moveY = _hit.point.y - vecLastPoint.y;
                    Vector3 __preVec = emotooth.transform.position;
                    emotooth.transform.position = new Vector3(__preVec.x, __preVec.y+ __moveY, __preVec.z);
                    Debug.Log("Change Pos");
                }
                vecLastPoint = _hit.point;

            } else {
                Debug.Log("raycast not hit");
            }
        }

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

    }



}

/*
 * Each frame, sets the camera renderer's material to the Magic1 shader and passes it the position
 * of tracker point 43 on face 0 as the effect center.
 */
using UnityEngine;
using static TrackerSDK;
using Newtonsoft.Json;

public class Magic1 : MaskBase {


    void Awake()
    {
  
    }

    
    public override void OnUpdate()
    {
        base.OnUpdate();

        var _106Result = Masker.Instance.trackerData.GetFirstFaceResult();
        cv_pointf_t[] _points = _106Result.points_array;

        cv_pointf_t _centerPt = Masker.Instance.trackerData.getPoint(0, 43);

        Renderer _renderer = Masker.Instance.cameraRender;
        // The shader is reassigned every frame, before its center values are set.
        _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Magic1);

        _renderer.material.SetFloat("_CenterX", _centerPt.x);
        _renderer.material.SetFloat("_CenterY", _centerPt.y);

    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
    }


}

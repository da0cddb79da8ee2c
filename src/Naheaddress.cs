/*
 * Sets the camera-image shader and its color once when the mask is shown, not every frame, and
 * starts or stops audio with visibility.
 */
using UnityEngine;

using static TrackerSDK;
using Newtonsoft.Json;

public class Naheaddress : MaskBase {


    void Awake() {

    }

    public override void OnUpdate() {
        base.OnUpdate();

       

    }

    public override void ShowMask(bool bActive) {
        base.ShowMask (bActive);

        if (bActive) {
            
            Renderer _renderer = Masker.Instance.cameraRender;
            _renderer.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Naheaddress);
            // The color is (248, 204, 128) on the 0–255 scale, divided into Color's 0–1 range.
            _renderer.material.SetColor("_ColorRGB", new Color(248f / 255f, 204f / 255f, 128f / 255f, 1f));

        }
        else {
          
        }

        PlayAudio(bActive, true);
    }

}

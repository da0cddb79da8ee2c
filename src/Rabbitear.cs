/*
 * Rabbit-ear mask that swaps the camera shader and tint when shown and turns scene lighting off on
 * both show and hide. It starts its animation whenever the first face's mouth opens past 45.1.
 */
using UnityEngine;

public class Rabbitear : MaskBase
{
    void Awake()
    {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        if (algo != null && algo.MouthOpen > 45.1f)
        {
            // Nothing here stops the animation when the mouth closes; only hiding the mask does.
            PlayAnimation(true);
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
        if (bActive)
        {
            Renderer render = Masker.Instance.cameraRender;
            render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Rabbitear);
            render.material.SetColor("_ColorRGB", new Color(245.0f / 255.0f, 212.0f / 255.0f, 217.0f / 255.0f, 1.0f));
        }
        else
        {
            PlayAnimation(false);
        }
        PlayAudio(bActive, true);

        ResManager.Instance.ShowLight(false);
    }
}

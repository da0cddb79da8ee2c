/*
 * Shows the vampire model only for one run of its "Take 001" clip, started by the first face's
 * mouth opening past 45.1. The flag keeps the object active from frame to frame. Once the clip's
 * time passes 4.98 s, the object is hidden, the flag cleared and the audio stopped. Showing the
 * mask hides the model and sets the camera shader and tint.
 */
using UnityEngine;

public class Vampire : MaskBase
{
    private Animation vampireAnim;
    private bool isAniVampirePlayed = false;

    void Awake()
    {
        GameObject model = ResManager.FindChild(transform, "Model");
        vampireAnim = model.GetComponent<Animation>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if(!isAniVampirePlayed)
        {
            gameObject.SetActive(false);
        }

        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        if (algo != null && algo.MouthOpen > 45.1f)
        {
            gameObject.SetActive(true);
            isAniVampirePlayed = true;
            PlayAudio(true);
        }

        if (vampireAnim["Take 001"].time > 4.98f)
        {
            gameObject.SetActive(false);
            isAniVampirePlayed = false;
            PlayAudio(false);
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        gameObject.SetActive(false);
        if (bActive)
        {
            Renderer render = Masker.Instance.cameraRender;
            render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Vampire);
            render.material.SetColor("_ColorRGB", new Color(179.0f / 255.0f, 179.0f / 255.0f, 179.0f / 255.0f, 1.0f));
        }
    }
}

/*
 * Drives a pumpkin-head mask from the first face's mouth opening, with a gap between the two
 * thresholds so the state only flips on a clear open or close. Opening past 45.1 plays the "Take
 * 001" clip once, starts the mask audio and shows the eye particles. Closing below 15.1 plays
 * "Take 0010" with a bite sound, hides the eye particles and re-arms the open trigger. ShowMask
 * swaps the camera shader and tint when the mask is shown.
 */
using UnityEngine;

public class PumpkinHead : MaskBase
{
    private Animation pumpkinmouthAnim;
    /// <summary>
    /// Set once the open clip has been triggered. It blocks a replay while the mouth stays open and
    /// gates the close branch, so the bite plays once per open.
    /// </summary>
    private bool isAniPumpkinMouthPlayed = false;
    private GameObject pumpkinheadEyeEffect;
    
    void Awake()
    {
        GameObject head = ResManager.FindChild(transform, "Model");
        pumpkinmouthAnim = head.GetComponent<Animation>();

        pumpkinheadEyeEffect = ResManager.FindChild(transform, "eyePS");
        pumpkinheadEyeEffect.SetActive(false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        if (algo != null && algo.MouthOpen > 45.1f)
        {
            Debug.Log("PumpkinhEAD ANI PLAY");
            if (!(pumpkinmouthAnim.IsPlaying("Take 001")) && !isAniPumpkinMouthPlayed)
            {
                PlayAudio(true);
                pumpkinmouthAnim.Play("Take 001");
                Debug.Log("PumpkinHead play 2");
            }
            isAniPumpkinMouthPlayed = true;

            if (!pumpkinheadEyeEffect.activeSelf)
            {
                pumpkinheadEyeEffect.SetActive(true);
            }
        }
        else if (algo != null && algo.MouthOpen < 15.1f)
        {
            PlayAudio(false);

            if (isAniPumpkinMouthPlayed)
            {
                ResManager.Instance.AudioMgr.Play(true, "pumpbite", transform, false);
                pumpkinmouthAnim.Play("Take 0010");
                isAniPumpkinMouthPlayed = false;

                if (pumpkinheadEyeEffect.activeSelf)
                {
                    pumpkinheadEyeEffect.SetActive(false);
                }
            }

            // Once the close clip has run past 1.25 s, stop everything, then sample "Take 001" at
            // time 0 with weight 1 and disable it again. This leaves the model posed on that
            // clip's first frame without the clip playing.
            if (pumpkinmouthAnim["Take 0010"].time > 1.25f)
            {
                pumpkinmouthAnim.Stop();
                pumpkinmouthAnim["Take 001"].weight = 1.0f;
                pumpkinmouthAnim["Take 001"].enabled = true;
                pumpkinmouthAnim["Take 001"].time = 0.0f;
                pumpkinmouthAnim.Sample();
                pumpkinmouthAnim["Take 001"].enabled = false;
            }
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {
            Renderer render = Masker.Instance.cameraRender;
            render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.PumpkinHead);
            render.material.SetColor("_ColorRGB", new Color(189.0f / 255.0f, 189.0f / 255.0f, 189.0f / 255.0f, 1.0f));
        }
        PlayAudio(bActive, true);
    }
}

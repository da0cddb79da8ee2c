/*
 * Plays the sunglasses animation once when the x of the first face's third calculated vector
 * exceeds 45.1. It re-arms only after that animation has finished and the mouth has closed below
 * 15.1. Hiding the mask re-arms it at once and stops the animation.
 */
using UnityEngine;

public class SunGlasses : MaskBase
{
    private bool isAniSunglassesPlayed = false;

    void Awake()
    {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        Vector3[] v3ale = Masker.Instance.algorithmData.GetFirstCalResult();

        if (v3ale[2].x > 45.1f && IsPlayingAnimation() == false && !isAniSunglassesPlayed)
        {
            PlayAnimation(true);
            isAniSunglassesPlayed = true;
        }

        if (IsPlayingAnimation() == false && algo != null && algo.MouthOpen < 15.1f)
        {
            isAniSunglassesPlayed = false;
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {
        }
        else
        {
            isAniSunglassesPlayed = false;
            PlayAnimation(false);
        }

        PlayAudio(bActive, true);
    }
}

/*
 * Pumpkin mask that caches the Animation components of two child models in Awake and otherwise
 * leaves all per-frame and show/hide work to MaskBase.
 */
using UnityEngine;


public class PumpkinSmall : MaskBase
{
    private Animation pumpkinsmall1Anim;
    private Animation pumpkinsmall2Anim;
    private bool isAniPumpkinMouthPlayed = false;
    
    void Awake()
    {
        GameObject pumpkin1 = ResManager.FindChild(transform, "xiaonangua (1)");
        pumpkinsmall1Anim = pumpkin1.GetComponent<Animation>();

        GameObject pumpkin2 = ResManager.FindChild(transform, "xiaonangua (2)");
        pumpkinsmall2Anim = pumpkin2.GetComponent<Animation>(); 
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

    }
}

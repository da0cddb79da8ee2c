/*
 * Reward model driven by Trump: DealPlayAni starts its clip at 0.6 speed and DealStopAni rewinds
 * it to the first frame. Its own OnUpdate does nothing.
 */
using UnityEngine;

public class TrumpSuccess : MaskBase
{
     private Animation trumpDollarAni;
   
    void Awake()
    {
        trumpDollarAni = gameObject.GetComponentInChildren<Animation>();
    }

    public override void OnUpdate()
    {  
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
    }

    public override void OnLostFace()
    {
        base.OnLostFace();     
    }

    public void DealPlayAni()
    {
        trumpDollarAni.Play();
        // At 0.6 speed, a 3-second clip takes 5 seconds.
        trumpDollarAni["Take 001"].speed = 0.6f;

    }

    public void DealStopAni()
    {
        trumpDollarAni.Stop();
        trumpDollarAni["Take 001"].weight = 1.0f;
        trumpDollarAni["Take 001"].enabled = true;
        trumpDollarAni["Take 001"].time = 0.0f;
        trumpDollarAni.Sample();
        trumpDollarAni["Take 001"].enabled = false;
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}

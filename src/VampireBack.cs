/*
 * Mask whose OnUpdate override does nothing and skips MaskBase's update. Show and face-loss calls
 * go straight to the base class.
 */
using UnityEngine;

public class VampireBack : MaskBase
{
    void Awake()
    {

    }

    public override void OnUpdate()
    {

    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
        if (bActive)
        {
        }
    }

    public override void OnLostFace()
    {
        base.OnLostFace();
    }
}

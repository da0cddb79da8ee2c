/*
 * Skeleton mask with no behaviour of its own; update and show handling come from MaskBase.
 */
using UnityEngine;

public class SkeletonBlue : MaskBase
{
    void Awake()
    {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {


        }
    }
}

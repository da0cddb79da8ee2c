/*
 * Mask with no behaviour of its own beyond MaskBase's show handling.
 */
using UnityEngine;

public class Rabbitear2 : MaskBase
{
    void Awake()
    {

    }

    void Update()
    {
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
    }
}

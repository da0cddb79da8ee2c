/*
 * Mask that keeps only the base show behavior; its Update method does nothing.
 */
using UnityEngine;

public class Lantern : MaskBase {


    void Awake() {

    }


    void Update()
    {
       
    }


    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
    }

}

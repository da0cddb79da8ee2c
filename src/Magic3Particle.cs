/*
 * Mask with no behavior of its own; its OnUpdate override skips the base per-frame update, and the
 * other overrides only call the base.
 */
using UnityEngine;

public class Magic3Particle : MaskBase {

    void Awake() {

    }

    public override void OnUpdate() {
       

    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive) {
        }
        else {
          
        }

    }

    public override void OnLostFace() {
        base.OnLostFace();
    }


}

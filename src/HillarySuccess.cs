/*
 * Mask for the model Hillary shows after a nod; its OnUpdate override skips the base per-frame
 * work.
 */
using UnityEngine;

public class HillarySuccess : MaskBase {


    void Awake() {

    }

    public override void OnUpdate()
    {
       
    }


    public override void ShowMask(bool bActive) {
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

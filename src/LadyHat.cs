/*
 * Hat mask whose ShowMask also starts or stops its animation and audio together with its
 * visibility.
 */
using UnityEngine;

public class LadyHat : MaskBase {

    void Awake() {

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
        }

        PlayAnimation(bActive, string.Empty, false, 0f, 1f);
        PlayAudio(bActive, true);

    }



}

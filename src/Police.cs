/*
 * Plays a whistle animation and sound after the first face opens its mouth wide and then closes
 * it, and flashes a light while the mouth is open.
 */
using UnityEngine;

public class Police : MaskBase {

    Light policelight;
    int nlowWhistle;

    void Awake() {
        policelight = transform.GetComponentInChildren<Light>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if(_algo != null) {
            if (_algo.MouthOpen > 45.1f) {
                // The flag remembers a wide opening until the mouth closes below 10.1; hiding the
                // mask clears it.
                nlowWhistle = 1;

                float _lightSpeed = Mathf.PingPong(Time.time, 1f);
                // Brightness pulses between 0 and 2.5: at a time of 3.4 PingPong gives 0.6, so the
                // intensity is 1.5.
                policelight.intensity = _lightSpeed*2.5f;

            }

            if (_algo.MouthOpen < 10.1f && nlowWhistle == 1) {
                if (!IsPlayingAnimation()) {
                    PlayAnimation(true, string.Empty, false, 0f, 1f);
                    PlayAudio(true, false);
                }

                nlowWhistle = 0;
            }
        }

    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
            nlowWhistle = 0;
            PlayAudio(false, false);
        }
        PlayAnimation(bActive, string.Empty, false, 0f, 1f);
    }

}

/*
 * Starts a particle effect and a sound when the first face opens its mouth wide, and stops the
 * effect when the mouth closes.
 */
using UnityEngine;

public class LaserEye : MaskBase {

    ParticleSystem lasereyePS;

    void Awake() {
        lasereyePS = transform.GetComponentInChildren<ParticleSystem>();
    }

    
    public override void OnUpdate()
    {
        base.OnUpdate();

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if(lasereyePS.isPlaying) {
            // Opening above 45.1 and closing below 10 leave a gap, so values in between keep the
            // current state. The far Simulate step runs the system ahead before Play and Stop
            // leave it stopped.
            if (_algo != null && _algo.MouthOpen < 10) {
                lasereyePS.Simulate(999.9f);
                lasereyePS.Play();
                lasereyePS.Stop();
            }

        } else {
            if (_algo != null && _algo.MouthOpen > 45.1f) {
                lasereyePS.Play();
                PlayAudio(true, false);
            }
        }
    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
        }

    }
}

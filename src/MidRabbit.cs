/*
 * Swings the rabbit's two eye objects up and down over time and tilts them with the first face's
 * roll.
 */
using UnityEngine;

using static TrackerSDK;
using Newtonsoft.Json;

public class MidRabbit : MaskBase {

    GameObject leftEys;
    GameObject rightEys;

    void Awake() {

        leftEys = ResManager.FindChild(transform, "rabbit_L_eye");
        rightEys = ResManager.FindChild(transform, "rabbit_R_eye");

    }
   


    public override void OnUpdate() {
        base.OnUpdate();

        
        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if (_algo != null) {
            // PingPong makes a 0–1–0 cycle every two seconds, so the X rotation swings between -5
            // and 35 degrees; at a time of 1.5 it gives 0.5, which makes 15. Each eye adds roll to
            // its own Z offset.
            float _rotSpeed = Mathf.PingPong(Time.time, 1f);
            leftEys.transform.localRotation = Quaternion.Euler(new Vector3(-5f + _rotSpeed *40f,-90, -5.96f+ _algo.modify_Roll));
            rightEys.transform.localRotation = Quaternion.Euler(new Vector3(-5f + _rotSpeed * 40f, -90, 8f + _algo.modify_Roll));
        }
        
    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

        }
        else {
            PlayAudio(false, true);
        }

    }

}

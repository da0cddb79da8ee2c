/*
 * Drives a face mask from the first tracked face. Each frame while shown, it keeps a glasses
 * animation cycling and maps expression and pose values onto mouth morph channels. When nod
 * handling is on, a nod swaps in a second model and a crown object for five seconds. ShowMask
 * starts the intro clip "Take 001", and once no clip is playing DealAnimation takes over with
 * "Take 002". The nod sequence keeps its show state and deadline in modelState under one model
 * name, so its start and end branches pair up across frames.
 */
using UnityEngine;
using System;

public class Hillary : MaskBase {

    Animation hillaryGlassesAnim;

    MegaMorph hillary_mouth;

    GameObject wangguanSuccess;

    void Awake() {
        GameObject obj = ResManager.FindChild(transform, "toufamojing_20161012_01");
        hillaryGlassesAnim = obj.GetComponent<Animation>();

        hillary_mouth = gameObject.GetComponentInChildren<MegaMorph>();

        wangguanSuccess = ResManager.FindChild(transform, "wangguan_success");
        // The crown object starts hidden and is shown only while the nod sequence runs.
        wangguanSuccess.SetActive(false);
    }

    public override void OnUpdate() {
        base.OnUpdate();
        if (bShowMask) {
            DealAnimation ();
            DealFaceExpression ();
            if(bDealNodeHead)
                DealNodeHead();
        }
    }

    void DealAnimation() {
        // Whenever no clip is playing, including after "Take 001" ends, "Take 002" is started
        // again.
        if (!hillaryGlassesAnim.isPlaying) {
            hillaryGlassesAnim.Play ("Take 002");
        }

        // Within 0.05 s of time 0.1 (0.05 to 0.15) the clip slows to 0.3 speed, and within 0.05 s
        // of 1.2 it returns to 1, so the stretch between those points plays slowly.
        if (Math.Abs(hillaryGlassesAnim ["Take 002"].time - 0.1f)< 0.05f) {
            hillaryGlassesAnim ["Take 002"].speed = 0.3f;
        }
        else if(Math.Abs(hillaryGlassesAnim ["Take 002"].time - 1.2f) <0.05f) {
            hillaryGlassesAnim ["Take 002"].speed = 1f;
        }

    }

    void DealFaceExpression() {
        if(hillary_mouth == null)
            return;

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        ExpressionFilter _expreAlgo = Masker.Instance.algorithmData.FirstFaceExpressionAlgo;

        // Mouth opening is scaled by 1.2, so a Mouthopen_Bar of 50 sets channel 1 to 60.
        hillary_mouth.SetPercent(1, _expreAlgo.Mouthopen_Bar*1.2f);

        // Mouthup_Bar is split around 50. At 30, channels 2 and 5 get 20 and channels 3 and 4 get
        // 0; at 70 the pairs swap.
        hillary_mouth.SetPercent (2, 50 -  Math.Min(50,_expreAlgo.Mouthup_Bar));
        hillary_mouth.SetPercent (3, Math.Max(_expreAlgo.Mouthup_Bar,50) - 50);
        hillary_mouth.SetPercent (4, Math.Max(_expreAlgo.Mouthup_Bar,50) - 50);
        hillary_mouth.SetPercent (5, 50 - Math.Min(50,_expreAlgo.Mouthup_Bar));

        hillary_mouth.SetPercent (6, _algo.result_EyeBrow_bar);
        hillary_mouth.SetPercent (8, _expreAlgo.Mouthup_Bar);
        hillary_mouth.SetPercent (7, _expreAlgo.Mouthup_Bar);

        TransfromFilterAlgo _pose = Masker.Instance.algorithmData.FirstFaceFilterAlgo;
        // This runs after channel 1 is set so that it can override it: with pitch below -1.01 or
        // yaw beyond ±20, the mouth opening is held at 10.
        if (_pose.pitch_Bar < -1.01f ||
            (_pose.yaw_Bar<-20f || _pose.yaw_Bar >20f)) {
            hillary_mouth.SetPercent (1, 10);
        }
    }


    void DealNodeHead() {
        string modelName = "Hillary_Success";

        // Starts only when the sequence is not already running, so another nod within the five
        // seconds is ignored.
        if(!modelState.IsModelShowOrPlay(modelName) && faceAction.CheckNodHead()) {
            Debug.Log("Hillary DealNodeHead");
            ResManager.Instance.ShowEnslavedModel (ConfigRes.MaskItem.HillarySuccess, true);
            PlayAudio (true, false);
            wangguanSuccess.SetActive(true);

            modelState.AddModelState(modelName, ModelStateEnum.ShowPlay);
            // The deadline is five seconds from now. The block below ends the sequence once
            // modelState reports it passed, and it removes both entries so a later nod can start
            // it again.
            modelState.AddModelWaitTime(modelName, Time.time+ 5f);
        }

        if(modelState.IsModelShowOrPlay(modelName) && modelState.IsModelTimeOut(modelName)) {
            Debug.Log("Hillary DealNodeHead over");
            ResManager.Instance.ShowEnslavedModel (ConfigRes.MaskItem.HillarySuccess, false);
            wangguanSuccess.SetActive(false);
            PlayAudio (false, false);

            modelState.DeleteModelState(modelName);
            modelState.DeleteModelWaitTime(modelName);
        }
    }


    public override void OnFaceCountChange() {
        base.OnFaceCountChange ();

    }

    public override void OnLostFace() {
        base.OnLostFace();

        // Losing the face hides the success model and the crown object.
        HillarySuccess _enSlaveMask =  ResManager.Instance.ShowEnslavedModel (ConfigRes.MaskItem.HillarySuccess, false) as HillarySuccess;

        if(wangguanSuccess != null)
            wangguanSuccess.SetActive (false);

    }

    public override void OnExit()
    {
        base.OnExit();

        if (wangguanSuccess != null)
            wangguanSuccess.SetActive(false);
    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {

            hillaryGlassesAnim.Play("Take 001");
        }
        else {

        }

    }

}

/*
 * Animates a caricature mouth through morph channels driven by expression bars, and shows the
 * TrumpSuccess model for six seconds when a head nod is detected. The expressions come from the
 * second face when more than one face is tracked, otherwise from the first. Both behaviours run
 * only while bShowMask is set, and the nod check also needs bDealNodeHead.
 */
using System;
using UnityEngine;

public class Trump : MaskBase
{
    private MegaMorph trump_mouth;

    void Awake()
    {
        trump_mouth = gameObject.GetComponentInChildren<MegaMorph>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if(bShowMask)
        {
            DealFaceExpression();
            if (bDealNodeHead)
            {
                DealNodeHead();
            }
        }
    }

    void DealFaceExpression()
    {
        ExpressionFilter expresion = null;
        int facecount = Masker.Instance.trackerData.GetCurFaceCount();
        if (facecount > 1)
        {
            expresion = Masker.Instance.algorithmData.SecondFaceExpressionAlgo;
        }
        else
        {
            expresion = Masker.Instance.algorithmData.FirstFaceExpressionAlgo;
        }
        trump_mouth.SetPercent(0, expresion.Mouthopen_Bar / 3.0f);
        trump_mouth.SetPercent(1, expresion.Mouthopen_Bar);
        // Channels 2 to 5 split Mouthup_Bar around 50 and 60. A bar of 30 gives 20, 0, 0 and 30; a
        // bar of 70 gives 0, 20, 10 and 0.
        trump_mouth.SetPercent(2, 50.0f - System.Math.Min(50.0f, expresion.Mouthup_Bar));
        trump_mouth.SetPercent(3, System.Math.Max(expresion.Mouthup_Bar, 50.0f) - 50.0f);
        trump_mouth.SetPercent(4, System.Math.Max(expresion.Mouthup_Bar, 60.0f) - 60.0f);
        trump_mouth.SetPercent(5, 60.0f - System.Math.Min(60.0f, expresion.Mouthup_Bar));

        trump_mouth.SetPercent(6, expresion.Eyebrow_Bar);
        trump_mouth.SetPercent(7, expresion.Mouthup_Bar);
        // For example, a bar of 40 sets channel 8 to 35.
        trump_mouth.SetPercent(8, 15.0f + expresion.Mouthup_Bar / 2.0f);
        TransfromFilterAlgo transFilter = Masker.Instance.algorithmData.FirstFaceFilterAlgo;
        // Head pose always comes from the first face. When the head is pitched below -1.01 or
        // turned more than 20 either way, channels 0 and 1 are overwritten with a fixed 5 and 10.
        if (transFilter.pitch_Bar < -1.01f || transFilter.yaw_Bar < -20f || transFilter.yaw_Bar > 20f)
        {
            trump_mouth.SetPercent(0, 5.0f);
            trump_mouth.SetPercent(1, 10.0f);
        }
    }

    void DealNodeHead()
    {
        string modelkey = "trump_success";
        // The "trump_success" state blocks a second trigger while the reward model is up.
        if (!modelState.IsModelShowOrPlay(modelkey) && faceAction.CheckNodHead())
        {
            TrumpSuccess dollar = ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.TrumpSuccess, true) as TrumpSuccess;
            dollar.DealPlayAni();
            PlayAudio(true);
            modelState.AddModelState(modelkey, ModelStateEnum.ShowPlay);
            modelState.AddModelWaitTime(modelkey, Time.time + 6.0f);
           
        }

        // After the six-second wait set above, hide the model, rewind its clip and clear both
        // state entries so the next nod can trigger again.
        if (modelState.IsModelShowOrPlay(modelkey) && modelState.IsModelTimeOut(modelkey))
        {
            TrumpSuccess dollar = ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.TrumpSuccess, false) as TrumpSuccess;
            dollar.DealStopAni();
            PlayAudio(false);
            modelState.DeleteModelState(modelkey);
            modelState.DeleteModelWaitTime(modelkey);
        }
    } 
        
        

    public override void OnFaceCountChange()
    {
        base.OnFaceCountChange();
    }

    public override void OnLostFace()
    {
        base.OnLostFace();
        TrumpSuccess dollar = ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.TrumpSuccess, false) as TrumpSuccess;
        // The result is cast with as, which yields null if it is not a TrumpSuccess, hence the
        // check.
        if(dollar != null) dollar.DealStopAni();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {
            
        }
        else
        {
        }
    }
}

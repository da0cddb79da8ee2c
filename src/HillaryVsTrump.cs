/*
 * Pairs two masks by face count. The first tracked face gets a Hillary mask and a second face adds
 * a Trump mask; each is created on first need and then shown or hidden as the count changes. While
 * paired, both have nod handling switched off, and HideMask and OnExit switch it back on. ShowMask
 * runs the face-count logic at once so the masks match the faces already present.
 */
using UnityEngine;

public class HillaryVsTrump : MaskBase {

    FlashLampControl flashControl;
    Hillary hillaryMaskControl;
    Trump trumpMaskControl;

    // Use this for initialization
    void Awake () {
        flashControl = gameObject.AddComponent<FlashLampControl>();
    }

    public override void OnUpdate () {
        base.OnUpdate();
    }

    public override bool InitResource() {
        base.InitResource();

        Debug.Log("HillaryVsTrump InitResource");
        return true;
    }

    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);
        if (bActive) {

            OnFaceCountChange();

        }
        else {
            HideMask();

        }

        PlayAudio(bActive, true);
        Debug.Log("HillaryVsTrump ShowMask");
    }

    public override void OnFaceCountChange() {
        base.OnFaceCountChange();

        int _curFaceCount = Masker.Instance.trackerData.GetCurFaceCount();

        // With zero faces HideMask runs first, and the else branches below then also request
        // hiding.
        if (_curFaceCount == 0) {
            HideMask();
        }
        
        if (_curFaceCount > 0) {
            if (hillaryMaskControl == null) {
                hillaryMaskControl = ResManager.Instance.CreateSingleMask(ConfigRes.MaskItem.Hillary, FaceType.SingleFace) as Hillary;
                hillaryMaskControl.SetNeedDealNodeHead(false);
            }
            MaskBase _hillaryMask = hillaryMaskControl;
            // ShowEnslavedModel takes a ref MaskBase, and C# requires a ref argument to be a
            // variable of exactly that type, so the typed field is copied into a MaskBase local
            // first.
            ResManager.Instance.ShowEnslavedModel(ref _hillaryMask, true);
        }
        else {
            MaskBase _hillaryMask = hillaryMaskControl;
            ResManager.Instance.ShowEnslavedModel(ref _hillaryMask, false);
        }
        if (_curFaceCount > 1) {
            if (trumpMaskControl == null) {
                // Example: a count going from 1 to 2 creates Trump as a double-face mask. Dropping
                // back to 1 hides Trump but keeps Hillary shown, and a later 2 reuses the same
                // instance.
                trumpMaskControl = ResManager.Instance.CreateSingleMask(ConfigRes.MaskItem.Trump, FaceType.DoubleFace) as Trump;
                trumpMaskControl.SetNeedDealNodeHead(false);
                trumpMaskControl.modelShowType = ModelShowType.DoubleFace;
            }
            MaskBase _trumpMask = trumpMaskControl;
            ResManager.Instance.ShowEnslavedModel(ref _trumpMask, true);
        }
        else {
            MaskBase _trumpMask = trumpMaskControl;
            ResManager.Instance.ShowEnslavedModel(ref _trumpMask, false);
        }
    }

    /// <summary>
    /// Hides both masks if they were created and restores their nod handling, so they behave as
    /// standalone masks again.
    /// </summary>
    void HideMask() {
        if (hillaryMaskControl != null) {
            MaskBase _hillaryMask = hillaryMaskControl;
            ResManager.Instance.ShowEnslavedModel(ref _hillaryMask, false);
            hillaryMaskControl.SetNeedDealNodeHead(true);
        }
        if (trumpMaskControl != null) {
            MaskBase _trumpMask = trumpMaskControl;
            ResManager.Instance.ShowEnslavedModel(ref _trumpMask, false);
            trumpMaskControl.SetNeedDealNodeHead(true);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        if (hillaryMaskControl != null) {
            hillaryMaskControl.SetNeedDealNodeHead(true);
        }
        if (trumpMaskControl != null) {
            trumpMaskControl.SetNeedDealNodeHead(true);
        }
    }

    public override void Destroy(bool bClearAll)
    {
        base.Destroy(bClearAll);
    }


}

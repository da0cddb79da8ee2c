/*
 * Runs a swipe-driven mini game. While the mask is shown, a separate PvzOri model and a
 * finger-slide hint are visible, and each upward swipe swaps them for this model and draws a
 * random pumpkin clip. Draws of 4 to 7 count as hits: DealSwipe moves pvzCount2 one past
 * pvzCount1, and DealPumpkinAni, in the same update, plays the particles and head clip for hits
 * one to three and then catches pvzCount1 up. Four seconds after the third hit, or when the face
 * is lost, ReInit returns everything to the PvzOri-and-hint state.
 */
using System;
using UnityEngine;

public class Pvz : MaskBase
{
    private Animation pvzpumpkinAnim;
    private Animation pvzheadAnim;

    private ParticleSystem pvzpumpkin1PS;
    private ParticleSystem pvzpumpkin2PS;
    private ParticleSystem pvzpumpkin3PS;

    /// <summary>
    /// Time.time of the third hit; 0 means no reset is pending.
    /// </summary>
    private float timecount = 0;

    /// <summary>
    /// pvzCount1 is the number of hits already played; when pvzCount2 runs one ahead of it, a new
    /// hit needs playing.
    /// </summary>
    private int pvzCount1 = 0;
    private int pvzCount2 = 0;
    private bool isSwipUp = false;

    private System.Random randomnum;
    /// <summary>
    /// Key of the modelState timer that hides the finger-slide hint two seconds after it is shown.
    /// </summary>
    private string waitstring = "fingerSlide";
    void Awake()
    {
        GameObject pumpkin = ResManager.FindChild(transform, "nangua");
        pvzpumpkinAnim = pumpkin.GetComponent<Animation>();


        GameObject head = ResManager.FindChild(transform, "Model");
        pvzheadAnim = head.GetComponent<Animation>();

        GameObject pumpkin1 = ResManager.FindChild(transform, "Particle System1-1");
        pvzpumpkin1PS = pumpkin1.GetComponent<ParticleSystem>();

        GameObject pumpkin2 = ResManager.FindChild(transform, "Particle System2-1");
        pvzpumpkin2PS = pumpkin2.GetComponent<ParticleSystem>();

        GameObject pumpkin3 = ResManager.FindChild(transform, "Particle System3-1");
        pvzpumpkin3PS = pumpkin3.GetComponent<ParticleSystem>();

        randomnum = new System.Random();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        DealSwipe();
        DealPumpkinAni();
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
        
        if (bActive)
        {
            string audioType = ConfigRes.GetMaskAudio(MaskItem);
            GameObject audioparent =  ResManager.Instance.GetAudioParent();
            ResManager.Instance.AudioMgr.Play(true, audioType, audioparent.transform, true);
        }
        else
        {
            // ReInit shows PvzOri and the hint, but the lines after it run with bActive false and
            // hide them again, so on hide everything ends up hidden.
            ReInit();
        }

        gameObject.SetActive(false);
        ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.PvzOri, bActive);
        ResManager.Instance.UIResourceMgr.ShowUI(ConfigRes.MaskItem.Pvz, "FingerSlide", bActive);
        
        if (bActive)
        {
            modelState.AddModelWaitTime(waitstring, Time.time + 2.0f);
        }
    }

    /// <summary>
    /// Returns to the pre-swipe state. It clears the hit counters and any pending reset, poses the
    /// head on frame 0 of "Take 001", stops all three particle systems, hides this model, shows
    /// PvzOri and the hint, and restarts the two-second hint timer.
    /// </summary>
    void ReInit()
    {
        timecount = 0;
        pvzCount1 = 0;
        pvzCount2 = 0;
        pvzheadAnim.Stop();
        pvzheadAnim["Take 001"].weight = 1.0f;
        pvzheadAnim["Take 001"].enabled = true;
        pvzheadAnim["Take 001"].time = 0.0f;
        pvzheadAnim.Sample();
        pvzheadAnim["Take 001"].enabled = false;

        pvzpumpkin1PS.Stop();
        pvzpumpkin2PS.Stop();
        pvzpumpkin3PS.Stop();
        
        gameObject.SetActive(false);
        ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.PvzOri, true);
        ResManager.Instance.UIResourceMgr.ShowUI(ConfigRes.MaskItem.Pvz, "FingerSlide", true);
        modelState.AddModelWaitTime(waitstring, Time.time + 2.0f);
    }

    public override void OnLostFace()
    {
        base.OnLostFace();

        ReInit();
    }

    /// <summary>
    /// Only records the swipe and swaps the visible models; the clip is chosen on the next OnUpdate
    /// in DealSwipe.
    /// </summary>
    public override void OnSwipeUp()
    {        
        isSwipUp = true;
        gameObject.SetActive(true);
        ResManager.Instance.ShowEnslavedModel(ConfigRes.MaskItem.PvzOri, false);
        ResManager.Instance.UIResourceMgr.ShowUI(ConfigRes.MaskItem.Pvz, "FingerSlide", false);
    }

    void DealSwipe()
    {
        if (isSwipUp)
        {
            // Range with int bounds excludes the maximum, so myRandom is 1 to 7, and four of the
            // seven values (4 to 7) take the hit branch.
            int myRandom = UnityEngine.Random.Range(1, 8);// i=1;i<8;i++
		    Debug.Log("Pvz num = " + myRandom);
            // No new clip starts while the pumpkin clip is still playing. The swipe is still
            // consumed and the sound still plays.
            if (myRandom == 1 && !pvzpumpkinAnim.isPlaying)
            {
                pvzpumpkinAnim.gameObject.SetActive(true);
                pvzpumpkinAnim.Play("Take 001");
            }
            else if (myRandom == 2 && !pvzpumpkinAnim.isPlaying)
            {
                pvzpumpkinAnim.gameObject.SetActive(true);
                pvzpumpkinAnim.Play("Take 002");
            }
            else if (myRandom == 3 && !pvzpumpkinAnim.isPlaying)
            {
                pvzpumpkinAnim.gameObject.SetActive(true);
                pvzpumpkinAnim.Play("Take 003");
            }
            else if (myRandom >= 4 && myRandom <= 8 && !pvzpumpkinAnim.isPlaying)
            {
                pvzpumpkinAnim.gameObject.SetActive(true);
                pvzpumpkinAnim.Play("Take 004");
                // Example: with one hit played (pvzCount1 = 1), a draw of 5 sets pvzCount2 = 2,
                // and DealPumpkinAni then plays the second particle system and "Take 002".
                pvzCount2 = pvzCount1 + 1;
            }

            if (myRandom >= 1 && myRandom <= 8)
            {
                ResManager.Instance.AudioMgr.Play(true, "pvzboing", transform, false);
            }

            isSwipUp = false;
        }
    }

    void DealPumpkinAni()
    {
        if (pvzCount2 == pvzCount1 + 1)
        {
            if (pvzCount2 == 1)
            {
                pvzpumpkin1PS.Play();
                pvzheadAnim.Play("Take 001");
            }
            else if (pvzCount2 == 2)
            {
                pvzpumpkin2PS.Play();
                pvzheadAnim.Play("Take 002");
            }
            else if (pvzCount2 == 3)
            {
                timecount = Time.time;
                pvzpumpkin3PS.Play();
                pvzheadAnim.Play("Take 003");
            }
            Debug.Log("DealPumpkinAni pvzCount = " + pvzCount1);
            pvzCount1 = pvzCount2;
        }
        // For example, timecount = 10.0 triggers ReInit on the first update after Time.time passes
        // 14.0.
        if (timecount > 0 && Time.time - timecount > 4.0f)
        {
            ReInit();
        }
        // Hides the hint once its timer has run out, then removes the timer so this fires only
        // once.
        if (modelState.IsModelTimeOut(waitstring) && modelState.IsModelTimerStart(waitstring))
        {
            ResManager.Instance.UIResourceMgr.ShowUI(ConfigRes.MaskItem.Pvz, "FingerSlide", false);
            modelState.DeleteModelWaitTime(waitstring);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // Destroys the mask audio that ShowMask started.
        string audioType = ConfigRes.GetMaskAudio(MaskItem);
        ResManager.Instance.AudioMgr.DestroyAudio(audioType);
        Debug.Log("OnExit Pvz Audio Destroy");
    }
}

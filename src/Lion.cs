/*
 * Animates a lion mask from the first face's mouth. Every wide-open frame plays the mouth clip,
 * and after more than 23 such frames a couplet object appears and plays its clip once. A frame
 * counter then hides the couplet after a fixed delay and lets it appear again.
 */
using UnityEngine;

public class Lion : MaskBase {

    GameObject lion_couplet;
    public Animation lion_mouthAnim;
    public Animation lion_coupletAnim;

    int lionCoupletCloseCount = 0;
    int lionMouthOpenCount = 0;

    bool isAniLionCoupletPlayed = false;

    void Awake() {
        GameObject lion_mouth = ResManager.FindChild(transform, "Lion_mouth");
        lion_mouthAnim = lion_mouth.GetComponent<Animation>();


        lion_couplet = ResManager.FindChild(transform, "Lion_couplet");
        lion_coupletAnim = lion_couplet.GetComponent<Animation>();
    }
    

    public override void OnUpdate()
    {
        base.OnUpdate();

        lionCoupletCloseCount++;

        // The counter only goes negative after being set to -80 below. 78 updates later it reaches
        // -2, the couplet is hidden and its state reset, and -1 on the next update repeats this.
        if (lionCoupletCloseCount == -2 || lionCoupletCloseCount == -1) {
            lion_couplet.SetActive(false);
            lionMouthOpenCount = 0;
            isAniLionCoupletPlayed = false;
        }

        Algorithm _algo = Masker.Instance.algorithmData.FirstFaceAlgo;

        if (_algo != null && _algo.MouthOpen > 45.1f) {

            // This count is not cleared when the mouth closes, so open frames add up across
            // separate openings.
            lionMouthOpenCount++;

            if (!lion_mouthAnim.isPlaying) {
            lion_mouthAnim.Play();
            }

            if (!lion_coupletAnim.isPlaying && lionMouthOpenCount>23 && !isAniLionCoupletPlayed) {
                lion_couplet.SetActive(true);
                lion_coupletAnim.Play();

                lionMouthOpenCount = 0;
                isAniLionCoupletPlayed = true;
                lionCoupletCloseCount = -80;
            }

        }
    }


    public override void ShowMask(bool bActive) {
        base.ShowMask(bActive);

        if (bActive) {
         
        }
        else {
        }

        PlayAudio(bActive, true);

    }

}

/*
 * Smooths Algorithm's mouth-open, mouth-up and eyebrow scores with an adaptive blend: new bar =
 * old*k/(d+k) + raw*d/(d+k), with d = |old - raw|. k is 13.1 for both mouth values and 17.1 for
 * the eyebrow. Small changes barely move a bar, while large jumps are followed almost fully.
 */
using System;
using UnityEngine;

public class ExpressionFilter
{
    //核心参数
    float mouthopen_Bar = 0;
    float mouthup_Bar = 0;
    float eyebrow_Bar = 0;

    public void ReInitData()
    {
        mouthopen_Bar = 0;
        mouthup_Bar = 0;
        eyebrow_Bar = 0;
    }
    public float Mouthopen_Bar
    {
        get
        {
            return mouthopen_Bar;
        }
        set
        {
            mouthopen_Bar = value;
        }
    }

    public float Mouthup_Bar
    {
        get
        {
            return mouthup_Bar;
        }
        set
        {
            mouthup_Bar = value;
        }
    }

    public float Eyebrow_Bar
    {
        get
        {
            return eyebrow_Bar;
        }
        set
        {
            eyebrow_Bar = value;
        }
    }

    public void CalFaceExpressionFilter(Algorithm algo)
    {
        // All three at zero counts as unseeded, as after ReInitData, and the raw values are taken
        // directly; this also happens if all three bars smooth to exactly zero.
        if(mouthopen_Bar == 0 && mouthup_Bar == 0 && eyebrow_Bar== 0)
        {
            mouthopen_Bar = algo.MouthOpen;
            mouthup_Bar = algo.result_MouthUp;
            eyebrow_Bar = algo.result_EyeBrow_bar;
        }
        else
        {
            // Example: bar 20 and raw 33.1 give d 13.1, equal weights of 0.5, and 26.55; raw 151
            // gives d 131 and a raw weight of about 0.91.
            mouthopen_Bar = mouthopen_Bar * (13.1f / (Math.Abs(mouthopen_Bar - algo.MouthOpen) + 13.1f)) + algo.MouthOpen * (Math.Abs(mouthopen_Bar - algo.MouthOpen) / (Math.Abs(mouthopen_Bar - algo.MouthOpen) + 13.1f));
            mouthup_Bar = mouthup_Bar * (13.1f / (Math.Abs(mouthup_Bar - algo.result_MouthUp) + 13.1f)) + algo.result_MouthUp * (Math.Abs(mouthup_Bar - algo.result_MouthUp) / (Math.Abs(mouthup_Bar - algo.result_MouthUp) + 13.1f));
            eyebrow_Bar = eyebrow_Bar * (17.1f / (Math.Abs(eyebrow_Bar - algo.result_EyeBrow_bar) + 17.1f)) + algo.result_EyeBrow_bar * (Math.Abs(eyebrow_Bar - algo.result_EyeBrow_bar) / (Math.Abs(eyebrow_Bar - algo.result_EyeBrow_bar) + 17.1f));
        }
        
    }
}

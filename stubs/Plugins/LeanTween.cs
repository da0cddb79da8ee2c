// Stand-in for the LeanTween tweening plug-in: rotateX turns an object's x angle frame by frame, then calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr(gameObject.transform, to, time);
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Step(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}

public class LTDescr
{
    readonly Transform trans;
    readonly float from, to, time;
    float passed;
    Action onComplete;

    internal LTDescr(Transform trans, float to, float time)
    {
        this.trans = trans;
        this.to = to;
        this.time = time;
        from = trans.localEulerAngles.x > 180 ? trans.localEulerAngles.x - 360 : trans.localEulerAngles.x;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal bool Step(float deltaTime)
    {
        passed += deltaTime;
        float t = time > 0 ? Mathf.Min(passed / time, 1) : 1;
        Vector3 angles = trans.localEulerAngles;
        trans.localEulerAngles = new Vector3(from + (to - from) * t, angles.y, angles.z);
        if (t >= 1 && onComplete != null)
        {
            onComplete();
        }
        return t >= 1;
    }
}

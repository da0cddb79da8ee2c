/*
 * Tracks a display state and a wait deadline for each model name. Adding a state or time for an
 * existing name overwrites it, and every query returns false for unknown names. Init creates both
 * maps and must run before any other call; ReInit empties them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelState
{
    Dictionary<string,ModelStateEnum> dicModelState;
    Dictionary<string, float> dicTimeWait;
    
    public ModelState()
    {
    }

    public void Init()
    {
        dicModelState = new Dictionary<string, ModelStateEnum>();
        dicTimeWait = new Dictionary<string, float>();
    }

    public void ReInit()
    {
        dicModelState.Clear();
        dicTimeWait.Clear();
    }

    public void AddModelState(string modelname, ModelStateEnum state)
    {
        dicModelState[modelname] = state;
    }

    public void DeleteModelState(string modelname)
    {
        dicModelState.Remove(modelname);
    }

    /// <summary>
    /// Only ShowPlay counts. Any other state, or a name with no entry, gives false.
    /// </summary>
    public bool IsModelShowOrPlay(string modelname)
    {
        ModelStateEnum state;
        if (dicModelState.TryGetValue(modelname,out state))
        {
            if (state == ModelStateEnum.ShowPlay)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only for HideStop. A deleted or never-added name gives false, the same as a model in
    /// the other state.
    /// </summary>
    public bool IsModelHideOrStop(string modelname)
    {
        ModelStateEnum state;
        if (dicModelState.TryGetValue(modelname, out state))
        {
            if (state == ModelStateEnum.HideStop)
            {
                return true;
            }
        }

        return false;
    }


    public void AddModelWaitTime(string name, float fTime)
    {
        dicTimeWait[name] = fTime;
    }


    public void DeleteModelWaitTime(string name)
    {
        dicTimeWait.Remove(name);
    }

    /// <summary>
    /// True as soon as any wait time is stored for the name, whether or not it has passed.
    /// </summary>
    public bool IsModelTimerStart(string name)
    {
        float time = 0f;
        if (dicTimeWait.TryGetValue(name, out time))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The stored value works as an absolute deadline on Time.time, so callers store the current
    /// time plus a delay. For example, 12.5 stored reads as timed out at Time.time 13 but not at
    /// 12.5, because the check is strict.
    /// </summary>
    public bool IsModelTimeOut(string name)
    {
        float time = 0f;
        if (dicTimeWait.TryGetValue(name, out time))
        {
            if (time < Time.time)
            {
                return true;
            }
        }

        return false;
    }

    public void OnUpdate()
    {
    }
};

/*
 * Manages up to maxFaceCount (2) faces. For each tracked face it runs that face's Algorithm on the
 * tracker result and angles from Masker.Instance.trackerData. It feeds the outputs to a position
 * filter and an expression filter, then copies the filtered values into maskPosition and
 * maskRotation. StartCamera must run first, since the per-face arrays start with null entries. A
 * null tracker result resets the filters so the next samples reseed them.
 */
using UnityEngine;

public class AlgorithmData
{
    public const int maxFaceCount = 2;
    //核心参数
    Vector3[] firstCalculateResult;
    /// <summary>
    /// These hold the last unfiltered output of faces 0 and 1 and stay null until that face has
    /// been computed.
    /// </summary>
    Vector3[] secondCalculateResult;

    Algorithm[] algorithm = new Algorithm[maxFaceCount];

    Vector3[] maskPosition = new Vector3[maxFaceCount] { Vector3.zero, Vector3.zero};
    Vector3[] maskRotation = new Vector3[maxFaceCount] { Vector3.zero, Vector3.zero };

    TransfromFilterAlgo[] filterAlgo = new TransfromFilterAlgo[maxFaceCount];
    ExpressionFilter[] expFilterAlgo = new ExpressionFilter[maxFaceCount];

    public void StartCamera()
    {
        for(int i = 0; i < maxFaceCount; ++i)
        {
            // Only missing objects are created, so a repeated call keeps each Algorithm's state,
            // while the LostFace call after the loop still clears the filters.
            if (algorithm[i] == null)
                algorithm[i] = new Algorithm();
            if (filterAlgo[i] == null)
                filterAlgo[i] = new TransfromFilterAlgo();
            if (expFilterAlgo[i] == null)
                expFilterAlgo[i] = new ExpressionFilter();
        }
        LostFace();
    }

    void LostFace()
    {
        ReInitData();
    }

    private void ReInitData()
    {
        for(int i = 0; i < maxFaceCount; ++i)
        {
            if (filterAlgo[i] != null)
                filterAlgo[i].ReInitData();
            if (expFilterAlgo[i] != null)
                expFilterAlgo[i].ReInitData();
        }
    }

    public void CalculatePositionData()
    {
        TrackerSDK.st_mobile_106_t[] trackResults = Masker.Instance.trackerData.GetResult();
        if (trackResults != null)
        {
            // Faces beyond the second are ignored. If the count drops from two to one, face 1's
            // filters keep their state, since only a null result resets them.
            int faceNow = Mathf.Min(maxFaceCount, trackResults.Length);
            for(int i = 0; i < faceNow; ++i)
            {
                CalculatePositionData(i);
            }
        }
        else
        {
            LostFace();
        }
    }
    
    private Vector3[] CalculatePositionData(int faceindex)
    {
        // Fetches the results again. An index past the end logs an error and returns null without
        // touching any state.
        TrackerSDK.st_mobile_106_t[] trackResult = Masker.Instance.trackerData.GetResult();
        if (trackResult == null || trackResult.Length <= faceindex)
        {
            Debug.LogError("CalculatePositionData Error" + faceindex);
            return null;
        }
        TrackerSDK.st_mobile_106_t st = trackResult[faceindex];
        TrackAngles angles = Masker.Instance.trackerData.GetTrackAngles(faceindex);
        Vector3[] calResult = algorithm[faceindex].CalculatePositionData(st, angles);
        // Only indices 0 and 1 are stored. The three calls below must keep this order, because
        // SetMaskTransformData reads the filter values CalModelPosition has just updated.
        if(faceindex == 0)
        {
            firstCalculateResult = calResult;
        }
        else
        {
            secondCalculateResult = calResult;
        }
        CalModelPosition(faceindex);
        CalFaceExpresionData(faceindex);
        SetMaskTransformData(faceindex);

        return calResult;
    }

    private void CalFaceExpresionData(int faceindex)
    {
        if (faceindex == 0)
        {
            expFilterAlgo[0].CalFaceExpressionFilter(algorithm[0]);
        }
        else if (faceindex == 1)
        {
            expFilterAlgo[1].CalFaceExpressionFilter(algorithm[1]);
        }
    }
    private void CalModelPosition(int faceindex)
    {
        if(faceindex == 0)
        {
            filterAlgo[0].CalFacePositionFilter(firstCalculateResult);
        }
        else if(faceindex == 1)
        {
            filterAlgo[1].CalFacePositionFilter(secondCalculateResult);
        }
    }

    private void SetMaskTransformData(int faceindex)
    {
        // Vector3 is a struct, so assigning components through the array element changes the
        // stored value in place.
        maskPosition[faceindex].x = filterAlgo[faceindex].X_Bar;
        maskPosition[faceindex].y = filterAlgo[faceindex].Y_Bar;
        maskPosition[faceindex].z = filterAlgo[faceindex].Z_Bar;

        maskRotation[faceindex].x = filterAlgo[faceindex].pitch_Bar;
        maskRotation[faceindex].y = filterAlgo[faceindex].yaw_Bar;
        maskRotation[faceindex].z = filterAlgo[faceindex].roll_Bar;
    }

    /// <summary>
    /// Returns true when the first face fails CalculateInitialData's checks. A passing frame also
    /// seeds algorithm[0]'s position state as a side effect.
    /// </summary>
    public bool IsFirstFrame()
    {
        TrackerSDK.st_mobile_106_t trackResult = Masker.Instance.trackerData.GetFirstFaceResult();
        bool firstframe = algorithm[0].CalculateInitialData(trackResult);
        return !firstframe;
    }

    public Algorithm FirstFaceAlgo
    {
        get
        {
            return algorithm[0];
        }
    }
    public Algorithm SecondFaceAlgo
    {
        get
        {
            return algorithm[1];
        }
    }
    public TransfromFilterAlgo FirstFaceFilterAlgo
    {
        get { return filterAlgo[0]; }
    }
    public TransfromFilterAlgo SecondFaceFilterAlgo
    {
        get { return filterAlgo[1]; }
    }
    public ExpressionFilter FirstFaceExpressionAlgo
    {
        get { return expFilterAlgo[0]; }
    }
    public ExpressionFilter SecondFaceExpressionAlgo
    {
        get { return expFilterAlgo[1]; }
    }

    /// <summary>
    /// faceindex must be 0 or 1. The value returned is a copy of the stored struct.
    /// </summary>
    public Vector3 GetModelPosition(int faceindex)
    {
        return maskPosition[faceindex];
    }
    public Vector3 GetModelRotation(int faceindex)
    {
        return maskRotation[faceindex];
    }

    public Vector3[] GetFirstCalResult()
    {
        return firstCalculateResult;
    }
    public Vector3[] GetSecondCalResult()
    {
        return secondCalculateResult;
    }
}

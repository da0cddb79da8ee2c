/*
 * Runs the face tracker on each camera frame and post-processes its output for the mask code. It
 * flips landmark coordinates and angles depending on whether the front or back camera is active,
 * feeds each face's angles into two smoothing caches, and reports face-count changes to Masker.
 * CalTrackerData is the per-frame entry point, and the getters index into the array it last
 * stored. Init fetches the tracker component. StartCamera must then run before tracking, to start
 * or reset the tracker and create the angle caches.
 */
using UnityEngine;

public class TrackerData
{
    private TrackerSDK tracker;
    /// <summary>
    /// Latest tracker output, one element per detected face. It is null before the first frame or
    /// when the tracker returns null.
    /// </summary>
    private TrackerSDK.st_mobile_106_t[] result;

    AngleCache firstAngleCache;
    AngleCache secondAngleCache;
    //上次人脸数量，用于判断变化
    int nLastFaceCount;

    public TrackerData()
    {
    }

    public void Init()
    {
        tracker = Masker.Instance.gameObject.GetComponent<TrackerSDK>();
    }

    public void StartCamera()
    {
        // An already initialized tracker is reset rather than initialized again. The angle caches
        // are recreated, which drops earlier smoothing.
        if (tracker.isInit)
           tracker.reset();
        else
            tracker.InitTracker();

        firstAngleCache = new AngleCache();
        secondAngleCache = new AngleCache();
    }

    //追踪算法的过程
    public TrackerSDK.st_mobile_106_t[] CalTrackerData(byte[] bytes)
    {
        WebCameraData webCameraData = Masker.Instance.webCameraData;

        //获取当前人脸数量
        nLastFaceCount = GetCurFaceCount();

        // Tracking overwrites result, so nLastFaceCount, read just above from the previous frame's
        // result, holds the old count.
        result = tracker.track(bytes,
            webCameraData.curWebCamTex.width, webCameraData.curWebCamTex.height,
            tracker.getRotateType(Masker.Instance.IsCurCameraFront()));
        
        if (result != null)
        {
            for (int i = 0; i < result.Length; i++)
            {
                TrackerSDK.cv_pointf_t[] imagePoints = result[i].points_array;
                if (! Masker.Instance.IsCurCameraFront())
                {
                    //镜像旋转处理，yaw取反
                    result[i].yaw = 0 - result[i].yaw;
                    // On the back camera, yaw is negated and roll is mirrored around 180, so a
                    // roll of 30 becomes 150.
                    result[i].roll = 180 - result[i].roll;
                    for (int j = 0; j < 106; ++j)
                    {
                        imagePoints[j].y = 480 - imagePoints[j].y;
                    }
                }

                if (Masker.Instance.IsCurCameraFront())
                {
                    //前置摄像头旋转处理，不需要镜像，因为点坐标要上下左右翻转，而yaw，pitch不需要翻转
                    if (result[i].roll < 0)
                    {
                        // On the front camera, a negative roll is shifted up by 180, so -30
                        // becomes 150.
                        result[i].roll = result[i].roll + 180;
                    }
                    
                    for (int j = 0; j < 106; ++j)
                    {
                        // Both axes are flipped against the configured image size, which turns the
                        // points around by 180 degrees.
                        imagePoints[j].y = ConfigRes.ImageHeigth - imagePoints[j].y;
                        imagePoints[j].x = ConfigRes.ImageWidth - imagePoints[j].x;
                    }
                }
            }

            // Angles are cached only when the tracker returned an array.
            CalFaceAnlgeData();
        }

        //每帧判断人脸数量变化
        int nCurFaceCount = GetCurFaceCount();
        if (nCurFaceCount != nLastFaceCount)
        {
            // Masker receives the previous count. A null result counts as zero faces, so losing
            // every face also triggers the call.
            Masker.Instance.OnFaceCountChange(nLastFaceCount);
        }

        return result;

    }

    void CalFaceAnlgeData()
    {
        // The first face's angles are always added; the second cache is fed only when at least two
        // faces are tracked.
        TrackerSDK.st_mobile_106_t result1 = result[0];
        firstAngleCache.Add(new TrackAngles(result1.yaw, result1.pitch, result1.roll));

        if (result.Length > 1)
        {
            TrackerSDK.st_mobile_106_t result2 = result[1];
            secondAngleCache.Add(new TrackAngles(result2.yaw, result2.pitch, result2.roll));
        }
    }

    public bool IsInit()
    {
        return tracker.isInit;
    }

    //获取上次人脸数量
    public int GetLastFaceCount()
    {
        return nLastFaceCount;
    }

    //获取当前人脸数量
    public int GetCurFaceCount()
    {
        int nCurFaceCount = 0;
        if (result != null)
        {
            nCurFaceCount = result.Length;
        }

        return nCurFaceCount;
    }

    //验证追踪脸存在
    public bool CheckLostFace()
    {
        return GetCurFaceCount()==0;
    }

    //获取追踪数据
    public TrackerSDK.st_mobile_106_t[] GetResult()
    {
        return result;
    }

    //获取第一个人脸的追踪数据
    public TrackerSDK.st_mobile_106_t GetFirstFaceResult()
    {
        return result[0];
    }

    //获取第二个人脸的追踪数据
    public TrackerSDK.st_mobile_106_t GetSecondFaceResult()
    {
        return result[1];
    }

    //获取人脸的106点坐标
    public TrackerSDK.cv_pointf_t[] GetResultPoint(int faceindex)
    {
        TrackerSDK.st_mobile_106_t res = result[faceindex];
        TrackerSDK.cv_pointf_t[] points = res.points_array;

        return points;
    }

    /// <summary>
    /// Index 0 reads the first cache and any other index reads the second. The result is the
    /// cache's average rather than the raw angles.
    /// </summary>
    public TrackAngles GetTrackAngles(int faceindex)
    {
        TrackAngles angles = null;

        if (faceindex == 0)
        {
            angles = firstAngleCache.Average();
        }
        else
        {
            angles = secondAngleCache.Average();
        }

        return angles;

    }

    //判断场景是否有两个人脸
    public bool IsTwoFaceInScene()
    {
        bool bTwoFaceInScene = false;

        if (result != null)
        {
            if (result.Length > 1)
            {
                bTwoFaceInScene = true;
            }
        }

        return bTwoFaceInScene;
    }

    //获取追踪数据
    public TrackerSDK.cv_pointf_t getPoint(int faceIndex, int pointIndex)
    {
        TrackerSDK.cv_pointf_t[] cachePoints = result[faceIndex].points_array;
        TrackerSDK.cv_pointf_t point = cachePoints[pointIndex];

        // Flips are applied again here on top of those made in CalTrackerData: y alone for the
        // back camera, and both axes for the front camera.
        if (!Masker.Instance.IsCurCameraFront())
        {
            point.y = ConfigRes.ImageHeigth - point.y; //纵向位置必须反转。后置与前置的旋转方向不一样造成
        }

        if (Masker.Instance.IsCurCameraFront())
        {
            //修改标志点坐标和面膜坐标方向一致
            point.x = ConfigRes.ImageWidth - point.x;
            point.y = ConfigRes.ImageHeigth - point.y;
        }

        // Normalizes to fractions of the image size. For example, with a width of 640, a
        // front-camera x of 160 is flipped to 480 and then becomes 0.75.
        point.x = point.x / ConfigRes.ImageWidth;
        point.y = point.y / ConfigRes.ImageHeigth;

        return point;
    }

};

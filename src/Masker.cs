using System.Collections;
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class Masker : MonoBehaviour {

    public GameObject plane;
    public Renderer render;
    public int targetFrameRate = 24; //用来设置帧率,不设置每秒60帧了

    int cameraId = 1;

    string selectedmodel;
    TrackerData trackerdata;
    WebCameraData webcameradata;
    AlgorithmData algorithmdata;

    bool bAudioMute = false;

    Texture2D renderImage;
    bool isFirstFrame = true; //记录第一帧
    void Awake () {
		Application.targetFrameRate = targetFrameRate;
        Instance = this;
        ResManager.Instance.Init();
        trackerdata = new TrackerData();
        trackerdata.Init();
        webcameradata = new WebCameraData();
        webCameraData.Init();
        algorithmdata = new AlgorithmData();
        Debug.logger.logEnabled = false;
    }

    private static Masker instance = null;

    public static Masker Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("none masker manager");
            }
            return instance;
        }
        set { instance = value; }
    }

    //提供camera id的外面道具等使用
    public int curCamera {
        get {
            return cameraId;
        }
        set {
            cameraId = value;
        }
    }

    //提供camera id的外面道具等使用
    public bool IsCurCameraFront()
    {
        return cameraId == 1;
    }
    // surface.GetComponent<Renderer>() 指向对象
    public Renderer cameraRender {
        get { return render; }
    }

    public string selectedModel
    {
        get { return selectedmodel; }
        set { selectedmodel = value; }
    }

    public bool IsFirstFrame {
        get { return isFirstFrame; }
        set { isFirstFrame = value; }
    }

    public TrackerData trackerData {
        get { return trackerdata; }
    }

    public WebCameraData webCameraData
    {
        get { return webcameradata; }
    }

    public AlgorithmData algorithmData
    {
        get { return algorithmdata; }
    }

    public bool AudioMute
    {
        get {return bAudioMute;}
        set {bAudioMute = value;}
    }

    public IEnumerator Start()
    {

        //Application.RequestUserAuthorization()弹出摄像头等使用权限。
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            InitModels();
            renderImage = new Texture2D(640, 480, TextureFormat.RGBA32, true); // RGBA32
            StartCamera();
        }
        // 设置是否支持美颜
        openBeautifyFilter(isSupportBeautifyDevice());
        notifyCompleted("onUnityCompleted");
    }

    private void InitModels()
    {
        Debug.Log("InitModels 1 cameraid = 1");
        cameraId = 1;
        ResManager.Instance.SwitchModel("Empty");
    }

    private void PreCreateModel()
    {
        MaskBase singleHillary = ResManager.Instance.CreateSingleMask(ConfigRes.MaskItem.Hillary, FaceType.SingleFace) as Hillary;
        singleHillary.SetCreateState(CreateState.OnCreate | CreateState.CreateHide);
        //show的过程中，创建第一次，不显示；第二次直接显示出来。
        ResManager.Instance.ShowEnslavedModel(ref singleHillary, false);

        MaskBase singleTrump = ResManager.Instance.CreateSingleMask(ConfigRes.MaskItem.Trump, FaceType.SingleFace) as Trump;
        singleTrump.SetCreateState(CreateState.OnCreate | CreateState.CreateHide);
        ResManager.Instance.ShowEnslavedModel(ref singleTrump, false);
    }
    
    private void StartCamera()
    {
        trackerData.StartCamera();
        algorithmData.StartCamera();
        webCameraData.StartCamera();
		plane.transform.Rotate(new Vector3(0, 0, -180));
        render.material.mainTexture = webCameraData.curWebCamTex;
    }

    public void switchModel(string id)
    {
        //substring（）：从字符串的指定位置截取指定长度的子字符串。
        string model = id.Substring(3);

        render.material.shader = ResManager.Instance.ShaderMgr.GetShaderDefault();
        selectedModel = model;

        // check beauty
        enableBeautifyFilter(isBeautifyModel(selectedModel));
        ResManager.Instance.ClearCurShowMask(true);
        ResManager.Instance.SwitchModel(selectedModel);
        ResManager.Instance.ShowLight(true);
    }

    void notifyCompleted(String name) {
#if UNITY_ANDROID
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(name, "第一个Activity");
        }
        catch (Exception ex)
        {
            print(ex.ToString());
        }
#endif
    }

    // android调用的接口
    public void switchCamera() {

        webCameraData.curWebCamTex.Stop();
        if (cameraId == 1)
        {
            cameraId = 0;
            plane.transform.localScale = new Vector3(116, 87.22f, 1);  
        }
        else
        {
            cameraId = 1;
            plane.transform.localScale = new Vector3(116, -87.22f, 1); 
        }

        render.material.shader = ResManager.Instance.ShaderMgr.GetShaderDefault();
        StartCamera();
        ResManager.Instance.ClearCurShowMask(true);
        notifyCompleted("onSwitchCameraCompleted");
    }

    public void switchSound()
    {
        AudioMute = !AudioMute;
        ResManager.Instance.OnSwitchSound();
    }

    public void swipeUp()
    {
        ResManager.Instance.OnSwipUp();
    }

    public void deviceNew(string id)
    {
    }

    public void OnFaceCountChange(int nLastFaceCount)
    {
        ResManager.Instance.SwitchModel(selectedModel);
        ResManager.Instance.OnFaceCountChange();
    }

    public void OnFaceLost()
    {
        isFirstFrame = true;
        // renderDefault
        render.material.shader = ResManager.Instance.ShaderMgr.GetShaderDefault();

        //走[Hiding]逻辑
        ResManager.Instance.ShowFaceMask(false);
    }

    void OnFirstFrame(ref bool bContinueRender)
    {
        bContinueRender = true;
        if (!algorithmData.IsFirstFrame())
        {
            isFirstFrame = false;
        }
        else
        {
            ResManager.Instance.ShowFaceMask(false);
            bContinueRender = false;
        }

    }

    byte[] GetCameraImage()
    {
        Color32[] pixels = null;
        byte[] bytes = null;
        if(pixels == null)
        {
            pixels = webCameraData.curWebCamTex.GetPixels32();
            bytes = new byte[pixels.Length * 4];
        }
        else
        {
            webCameraData.curWebCamTex.GetPixels32(pixels);
        }

        return Color32ArrayToByteArray(pixels, bytes);
    }
    // Update is called once per frame
    public void Update () {
        //不仅要考虑trackerdata的初始化了，也要考虑摄像头是否已经开始工作了
        if (trackerdata.IsInit() && webCameraData.curWebCamTex.isPlaying && webCameraData.curWebCamTex.didUpdateThisFrame)
        {
            byte[] cameraImage = GetCameraImage(); 

            // 通过Tracker识别出来
            TrackerSDK.st_mobile_106_t[] FacePoint106 = trackerdata.CalTrackerData(cameraImage);
            bool bLostFace = trackerdata.CheckLostFace();
            if (bLostFace)
            {
                OnFaceLost();
            }
            else
            {
                algorithmData.CalculatePositionData();
                // 这里会有较大的隐患，如果算法一直认为第一帧，那么会一直重复模型。
                if (isFirstFrame)
                {
                    bool bContinueRender = true;
                    OnFirstFrame(ref bContinueRender);
                    if (!bContinueRender)
                    {
                        return;
                    }
                }

                ResManager.Instance.OnUpdate();
                ResManager.Instance.ShowFaceMask(true);
            }

        }

	}

    private static byte[] Color32ArrayToByteArray(Color32[] colors, byte[] bytes)
    {
        if (colors == null || colors.Length == 0)
            return null;

        //单个Color32的字节数
        int lengthOfColor32 = Marshal.SizeOf(typeof(Color32));

        //总字节数
        int length = lengthOfColor32 * colors.Length;

        GCHandle handle = default(GCHandle);
        try
        {
            handle = GCHandle.Alloc(colors, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            Marshal.Copy(ptr, bytes, 0, length);
        }
        finally
        {
            if (handle != default(GCHandle))
            {
                handle.Free();
            }
        }
        return bytes;
    }

    public static Color32[] ByteArrayToColor32Array(char[] pixels)
    {
        Color32[] colors = new Color32[pixels.Length / 4];
        for (int i = 0; i < colors.Length; i++)
        {
            int iM4 = i * 4;
            //原始数据是BGRA。
            colors[i].b = (byte)pixels[iM4];
            colors[i].g = (byte)pixels[iM4 + 1];
            colors[i].r = (byte)pixels[iM4 + 2];
            colors[i].a = (byte)pixels[iM4 + 3];
        }
        return colors;
    }

    private void enableBeautifyFilter(bool enabled)
    {
        GameObject capture = GameObject.Find("3DCamera");
        //Behaviour是组件的基类。
        ColorBrightFilter lbf = capture.GetComponent<ColorBrightFilter>();
        lbf.enabled = enabled;
    }

    private bool isBeautifyModel(string modelId)
    {
            return "bird".Equals(modelId) || "rabbitear".Equals(modelId) ||
                   "floralhoop".Equals(modelId) || "flower".Equals(modelId) ||
                   "sunglasses".Equals(modelId) || "ladyhat".Equals(modelId) ||
                   "animehairgirl".Equals(modelId) ||
                   "feathermask".Equals(modelId) || "chihuahua".Equals(modelId) ||
                   "police".Equals(modelId) || "helmet".Equals(modelId);
    }

    public void openBeautifyFilter(bool enabled)
    {
        GameObject capture = GameObject.Find("3DCamera");
        ColorBrightFilter lbf = capture.GetComponent<ColorBrightFilter>();
        lbf.through = !enabled;
    }

    public static bool isSupportBeautifyDevice()
    {

#if UNITY_ANDROID
        return false;
#else
        return false;
#endif
    }
}

/*
 * Wraps the native "st_mobile" face tracker, which finds 106 landmark points per face in BGRA
 * frames. InitTracker makes sure the model file sits under the persistent data path, copying it
 * from streaming assets in a coroutine when it is missing, and then creates a native handle and
 * sets isInit. track sends a frame to the native tracker, copies each returned face struct into a
 * managed array and frees the native result. reset and Destroy act on the same handle, so
 * initialisation must succeed before any of them is called.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections;

public class TrackerSDK : MonoBehaviour {

    /// <summary>
    /// Only TRACKING_DEFAULT_CONFIG is passed when the tracker is created.
    /// </summary>
    public const uint TRACKING_DEFAULT_CONFIG = 0x00000000;
    public const uint TRACKING_SINGLE_THREAD  = 0x00000001;
    /// <summary>
    /// Members take their values from their position, so reordering them changes the numbers sent
    /// to the native library.
    /// </summary>
    public enum cv_color_convert_type { //颜色格式转换。
        CV_BGRA_YUV420P,
        CV_BGR_YUV420P,
        CV_BGRA_NV12,
        CV_BGR_NV12,
        CV_BGRA_NV21,
        CV_BGR_NV21,
        
        CV_YUV420P_BGRA,
        CV_YUV420P_BGR,
        CV_NV12_BGRA,
        CV_NV12_BGR,
        CV_NV21_BGRA,
        CV_NV21_BGR,
        
        CV_BGRA_GRAY,
        CV_BGR_BGRA,
        CV_BGRA_BGR,
        CV_YUV420P_GRAY,
        CV_NV12_GRAY,
        CV_NV21_GRAY,
        CV_BGR_GRAY,
        
        CV_GRAY_YUV420P,
        CV_GRAY_NV12,
        CV_GRAY_NV21,
        
        CV_NV12_YUV420P,
        CV_NV21_YUV420P,
        
        CV_NV21_RGBA,
        CV_BGR_RGBA,
        CV_BGRA_RGBA,
        CV_RGBA_BGRA
    };

    public enum cv_pixel_format { //像素格式
        CV_PIX_FMT_GRAY8,
        CV_PIX_FMT_YUV420P,
        CV_PIX_FMT_NV12,
        CV_PIX_FMT_NV21,
        CV_PIX_FMT_BGRA8888,
        CV_PIX_FMT_BGR888
    };

    /// <summary>
    /// PtrToStructure copies raw bytes into these structs, so field order and types decide how the
    /// native memory is read.
    /// </summary>
    public struct cv_pointf_t{ //浮点型关键点
        public float x;
        public float y;
    };

    public struct cv_pointi_t{ //整型型关键点
        public int x;
        public int y;
    };

    public struct cv_rect_t{ //矩形框
        public int left;
        public int top;
        public int right;
        public int bottom;
    };

    public enum cv_rotate_type { //人脸检测时， 对参数image进行的顺时针旋转角度。
        CV_CLOCKWISE_ROTATE_0,
        CV_CLOCKWISE_ROTATE_90,
        CV_CLOCKWISE_ROTATE_180,
        CV_CLOCKWISE_ROTATE_270
    };

    /// <summary>
    /// ByValArray with SizeConst 106 stores the points inline. Marshal.SizeOf therefore gives 16
    /// (rect) + 4 (score) + 106 * 8 (points) + 5 * 4 (ints) = 888 bytes, and track uses this as the
    /// step between faces.
    /// </summary>
    public struct st_mobile_106_t{ //106关键点人脸数据结构
        public cv_rect_t rect; //人脸框
        public float score;    //人脸分数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 106)]
        public cv_pointf_t[] points_array; //106个人脸关键点
        public int yaw;        //水平转角，真实度量为 yaw*1.5度
        public int pitch;      //俯仰角，真实度量为 pitch*1.5度
        public int roll;       //旋转角，真实度量为 roll*1.5度
        public int eye_dist;   //眼距
        public int ID;         //人脸ID
    };

    //CORE API
    //Tracker 的全局定义
    public const int CV_OK = 0;
    /// <summary>
    /// track and InitTrack test only for CV_OK, so every negative code is treated alike as failure.
    /// </summary>
    public const int CV_E_INVALIDARG = -1;                 /**<非法参数*/
    public const int CV_E_HANDLE = -2;                     /**<句柄出错*/
    public const int CV_E_OUTOFMEMORY = -3;                /**<内存不足*/
    public const int CV_E_FAIL = -4;                       /**<未明确定义的错误*/
    public const int CV_E_DELNOTFOUND = -5;                /**<ID没找到*/
    public const int CV_E_INVALID_PIXEL_FORMAT = -6;       /**<非法的像素格式*/
    public const int CV_E_FILE_NOT_FOUND = -10;            /**<授权文件未找到*/
    public const int CV_E_INVALID_FILE_FORMAT = -11;       /**<非法的授权文件格式*/
    public const int CV_E_INVALID_APPID = -12;             /**<非法的APP ID*/
    public const int CV_E_INVALID_AUTH = -13;              /**<非法的授权序列号*/
    public const int CV_E_AUTH_EXPIRE = -14;               /**<授权过期 */
    public const int CV_E_FILE_EXPIRE = -15;               /**<文件过期*/
    public const int CV_E_DONGLE_EXPIRE = -16;             /**<加密狗过期或者时钟错误*/
    public const int CV_E_ONLINE_AUTH_FAIL = -17;          /**<在线授权失败*/
    public const int CV_E_ONLINE_AUTH_TIMEOUT = -18;       /**在线授权网络连接超时*/


    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_create")]
    private static extern int st_mobile_tracker_106_create(string model_path, uint config, out IntPtr handle); //初始化Tracker

    /// <summary>
    /// The faces come back as a pointer into native memory, which must later be freed with
    /// st_mobile_tracker_106_release_result.
    /// </summary>
    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_track")]
    private static extern int st_mobile_tracker_106_track(IntPtr handle, byte[] image,
                                                          cv_pixel_format pixel_format, int image_width, int image_height, int image_stride,
                                                          cv_rotate_type orientation, out IntPtr p_faces_array, out int p_faces_count);

    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_set_facelimit")]
    private static extern int st_mobile_tracker_106_set_facelimit(IntPtr handle, int max_facecount); //此方法在创建handle以后、 调用track方法之前使用。 当手边没有视频而只有单张图片时， 
                                                                               //调用此方法设置能够检测到的人脸数为1可以提高检测速度。 
                                                                               //不需要改变人脸限制时也可以省略调用。

    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_set_detect_interval")]
    private static extern int st_mobile_tracker_106_set_detect_interval(IntPtr handle, int val); //参数可以设在(val >= 20)或(val 等于 0), 
                                                                               //val >= 20表示进入人脸跟踪模式以后跟踪线程每隔val毫秒做检测。
    																																																																					//val 等于 0表示关闭检测。
    																																																																					//val 小于 0表示从跟踪线程中分离出检测线程。

    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_reset")]
    private static extern int st_mobile_tracker_106_reset(IntPtr handle); //当Tracker因为算力不够等原因导致结果不好时， 可使用此方法重置。

    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_release_result")]
    private static extern void st_mobile_tracker_106_release_result(IntPtr faces_array, int faces_count); //track方法调用完以后使用此方法释放掉所有从track返回的参数。
																				//不再使用track方法的识别结果以后， 使用此方法释放掉相关内存。

    [DllImport("st_mobile", EntryPoint = "st_mobile_tracker_106_destroy")]
    private static extern void st_mobile_tracker_106_destroy(IntPtr handle); //当不再需要Tracker的时候， 使用此方法销毁Tracker的相关资源。

    /// <summary>
    /// Stays IntPtr.Zero until InitTrack runs. It is shared by track, reset and Destroy.
    /// </summary>
    private IntPtr handle;

    /// <summary>
    /// The same name is used for the source under streaming assets "models/" and for the copy in
    /// persistent data.
    /// </summary>
    private string stTrackerFileName = "track.tar";

    /// <summary>
    /// When the model has to be copied, this becomes true only on a later frame, after
    /// CopyModelFile finishes. It stays false if the copy or the create call fails.
    /// </summary>
    public bool isInit;

    //取得人脸数据存储路径+文件名
    private string getModelFilePath()
    {
        return Application.persistentDataPath+"/"+this.stTrackerFileName;
    }

    //初始化Tracker
    public void InitTracker()
    {
        print("before copy ModelFilePath:"+this.getModelFilePath());
        FileInfo fileInfo=new FileInfo(this.getModelFilePath());
        print("before copy ModelFilePath:"+this.getModelFilePath()+",file Exists:"+fileInfo.Exists);
        // The copy runs asynchronously, so InitTracker returns before the tracker exists in this
        // branch.
        if(!fileInfo.Exists) {
			print("start CopyModelFile");
            StartCoroutine (CopyModelFile(fileInfo));
		}else{
			this.isInit=this.InitTrack();
		}
    }

    //根据机型判断摄像头方向从而得值 前摄像头和后摄像头检测的方向不同
    public cv_rotate_type getRotateType(bool isFrontCamera){
        // The front camera uses 270 and the back camera 90 degrees clockwise.
        if(isFrontCamera){
            return cv_rotate_type.CV_CLOCKWISE_ROTATE_270;
        }else{
            return cv_rotate_type.CV_CLOCKWISE_ROTATE_90;
        }
    }
    //通过图片识别人脸
    public st_mobile_106_t[] track(byte[] pixels,int width,int height,cv_rotate_type rotateType){
        IntPtr faces_array;
        int result,faces_count;
        // The stride is width * 4 because BGRA8888 uses 4 bytes per pixel, so a 640-wide frame
        // gives 2560 bytes per row, with rows assumed to be tightly packed.
        result = st_mobile_tracker_106_track (this.handle, (byte[])pixels, cv_pixel_format.CV_PIX_FMT_BGRA8888, width, height, width*4, rotateType, out faces_array, out faces_count);

        // Returns null both on a failure code and when no face is found. The native result is not
        // released in that path.
        if ((result == CV_OK) && (faces_count > 0))
        {
            st_mobile_106_t[] faces = new st_mobile_106_t[faces_count];            
            for (int i = 0; i < faces_count; i++)
            {
                // Face i starts at base + 888 * i; for example, i = 2 is at offset 1776. ToInt64
                // keeps the arithmetic the same on 32-bit and 64-bit platforms.
                IntPtr ptr1 = new IntPtr(faces_array.ToInt64() + Marshal.SizeOf(typeof(st_mobile_106_t)) * i);
                faces[i] = (st_mobile_106_t)Marshal.PtrToStructure(ptr1, typeof(st_mobile_106_t));
            }
            // Each face has already been copied into managed memory, so the returned array stays
            // valid after the native buffer is freed.
            st_mobile_tracker_106_release_result(faces_array, faces_count);
            return faces;
        }
        return null;
    }

    public void reset(){
        st_mobile_tracker_106_reset(this.handle);
    }
    /// <summary>
    /// Unity does not call this method by itself, because its message is OnDestroy. The handle is
    /// released only when code calls Destroy explicitly.
    /// </summary>
    public void Destroy(){
        print("destroy");
        st_mobile_tracker_106_destroy (this.handle);
    }

    //拷贝模型文件
    private IEnumerator CopyModelFile(FileInfo file) {
        // Reading through WWW rather than File lets the copy work where streaming assets are not a
        // plain directory, such as inside an Android package.
        WWW www = new WWW(Application.streamingAssetsPath+"/models/"+stTrackerFileName);
        yield return www;
        // On a load error the coroutine stops, nothing is written, and isInit stays false with no
        // retry.
        if (www.error != null)
            yield break;
        byte[] data = www.bytes;
        print("read modles data length:"+data.Length);
        print("start to write model files:"+file.FullName);
        FileStream fs = file.OpenWrite();
        fs.Write(data, 0, data.Length);
        fs.Close();
        fs.Dispose();
		print("finish to write model files:"+file.FullName);
        this.isInit=this.InitTrack();
    }

    //初始化Track
    private bool InitTrack(){
        print("Init Track ModelFilePath:"+this.getModelFilePath());
        // The native call writes the new handle straight into the field that track, reset and
        // Destroy use.
        int result = st_mobile_tracker_106_create (this.getModelFilePath(), TRACKING_DEFAULT_CONFIG, out (this.handle));
        print("Init Track result:"+result);
        return result==CV_OK;
    }
}

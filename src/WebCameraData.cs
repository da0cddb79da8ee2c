/*
 * Creates 640x480, 24 fps webcam textures, with device 0 as the back camera and device 1 as the
 * front camera. It picks between them by Masker's current camera id. Init needs at least one
 * device, and with a single device both fields share one texture.
 */
using UnityEngine;

public class WebCameraData 
{
    WebCamTexture frontWebCamTex;
    WebCamTexture backWebCamTex;
    public WebCameraData()
    {
    }

    public WebCamTexture curWebCamTex{
        get{
            if (Masker.Instance.IsCurCameraFront())
            {
                return frontWebCamTex;
            }
            else
            {
                return backWebCamTex;
            }
        }
    }

    private int targetFrameRate = 24;
    public void Init()
    {
        //返回可以使用的摄像头
        WebCamDevice[] devices = WebCamTexture.devices;
        backWebCamTex = new WebCamTexture(devices[0].name, 640, 480, targetFrameRate);
        frontWebCamTex = devices.Length > 1 ? new WebCamTexture(devices[1].name, 640, 480, targetFrameRate) : backWebCamTex;
    }

    public void StartCamera()
    {
        curWebCamTex.Play();
    }

}

/*
 * Post-processes the camera image. When through is false, brightFilter renders src into a
 * half-float temporary texture, and colorFilter then renders that texture to dst. updateColor sets
 * the tint that colorFilter uses.
 */
using UnityEngine;

public class ColorBrightFilter : MonoBehaviour
{    
    public bool through;

    public Material brightFilter;
    public Material colorFilter;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        if (through)
        {
            Graphics.Blit(src, dst);
        }
        else
        {
            RenderTextureFormat rtFormat = RenderTextureFormat.ARGBHalf;
            // The temporary texture matches the source size and uses half floats, so values above
            // 1 survive between the passes.
            RenderTexture rt = RenderTexture.GetTemporary(src.width, src.height, 0, rtFormat);

            //以brightFilter材质（后处理材质）对src进行处理
            Graphics.Blit(src, rt, brightFilter);

            //dst=colorFilter(rt)
            Graphics.Blit(rt, dst, colorFilter);
            
            RenderTexture.ReleaseTemporary(rt);
        }
    }

    public void updateColor(Color clr)
    {
        colorFilter.SetColor("_ColorRGB", clr);
    }
}

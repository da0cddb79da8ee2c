/*
 * While the first face's mouth is open past 45.1, turns on emission for two tear particle systems
 * and switches the camera to an eye shader. The shader is fed a radius from the eye distance and
 * the positions of tracker points 105 and 104. Dropping below 10.1 turns emission off and restores
 * the default camera shader. Between the two thresholds the tears and shader stay as they were,
 * while the audio stops whenever the mouth is not above 45.1.
 */
using UnityEngine;

public class Tear : MaskBase
{
    /// <summary>
    /// Public, but Awake overwrites both with the systems found under fixed child names.
    /// </summary>
    public ParticleSystem tearRPS;
    public ParticleSystem tearLPS;

    private Shader shaderMaxEye;

    void Awake()
    {
        GameObject tearr = ResManager.FindChild(transform, "Particle System");
        tearRPS = tearr.GetComponent<ParticleSystem>();

        GameObject tearl = ResManager.FindChild(transform, "Particle System (1)");
        tearLPS = tearl.GetComponent<ParticleSystem>();

        shaderMaxEye = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Tear);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Renderer render = Masker.Instance.cameraRender;

        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        if (algo != null && algo.MouthOpen > 45.1f)
        {
            var tearr = tearRPS.emission;
            tearr.enabled = true;           
            var tearl = tearLPS.emission;
            tearl.enabled = true;

            TrackerSDK.st_mobile_106_t trackerdata = Masker.Instance.trackerData.GetFirstFaceResult();

            TrackerSDK.cv_pointf_t[] points = trackerdata.points_array;
            
            // The tracker eye distance divided by 1000 becomes the shader radius; for example, 120
            // gives 0.12.
            float height = trackerdata.eye_dist / 1000.0f;

            
            TrackerSDK.cv_pointf_t eye1 = Masker.Instance.trackerData.getPoint(0, 105);
            TrackerSDK.cv_pointf_t eye2 = Masker.Instance.trackerData.getPoint(0, 104); 


            render.material.shader = shaderMaxEye;
            render.material.SetFloat("_Radius", height);
            render.material.SetFloat("_LeftCenterX", eye1.x);
            render.material.SetFloat("_LeftCenterY", eye1.y);
            render.material.SetFloat("_RightCenterX", eye2.x);
            render.material.SetFloat("_RightCenterY", eye2.y);
            PlayAudio(true);
        }
        else
        {
            PlayAudio(false);
        }

        if (algo != null && algo.MouthOpen < 10.1f)
        {
            var tearr = tearRPS.emission;
            tearr.enabled = false;
            var tearl = tearLPS.emission;
            tearl.enabled = false;

            render.material.shader = ResManager.Instance.ShaderMgr.GetShaderDefault();
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);

        if (bActive)
        {
        }
        else
        {
        }
    }
}

/*
 * Plays a scare clip when the first face's mouth opens past 45.1, each time putting a random face
 * texture on the mask that differs from the last one used. A morph channel follows the mouth every
 * frame. The clip is rewound to its first frame when it nears its end and whenever the mask is
 * shown or hidden.
 */
using UnityEngine;
using System;

public class Samara : MaskBase
{
    const int MaxCount = 6;
    private Animation samaraAni;
    private MegaMorph samara_mouth;
    private bool isModelSwitched = false;
    Material samaraFaceMat;
    /// <summary>
    /// Index of the texture applied last; it is -1 before the first pick, so any index is then
    /// accepted.
    /// </summary>
    int randomrecord = -1;
    Texture[] samaratex = new Texture[MaxCount];

    void Awake()
    {
        samara_mouth = gameObject.GetComponentInChildren<MegaMorph>();
        samaraAni = gameObject.GetComponentInChildren<Animation>();

        GameObject child = ResManager.FindChild(transform, "faceSamara");
        SkinnedMeshRenderer skin = child.GetComponent<SkinnedMeshRenderer>();
        samaraFaceMat = skin.material;

        for (int i=0;i<MaxCount;i++)
        {
            // Slot i holds the texture whose name ends in (i+1), so the names run from 1 to
            // MaxCount.
            string texture = string.Format("{0}t_jiamian({1})", ConfigRes.texturePath, i+1);
            Texture samaratexture = ModelManager.LoadModel(texture) as Texture;
            samaratex[i] = samaratexture;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        ExpressionFilter expresion = Masker.Instance.algorithmData.FirstFaceExpressionAlgo;
        // Scales the bar by 1.2; for example, a bar of 50 sets the morph to 60.
        samara_mouth.SetPercent(0,expresion.Mouthopen_Bar * 1.2f);

         // Past 99% of the clip, rewind to frame 0. ReSetAnimation stops the clip, so a mouth that
         // is still open restarts it later in this same update.
         if (samaraAni["Take 001"].time / samaraAni["Take 001"].length > 0.99f)
        {
            ReSetAnimation();
        }
        if (expresion.Mouthopen_Bar > 45.1f && (!samaraAni.isPlaying))
        {
            PlayAudio(true);
            
            // Redraws until the index differs from the previous one. After the first pick, each
            // draw has a 5 in 6 chance of ending the loop.
            while (true)
            {
                int randomIndex = UnityEngine.Random.Range(0, MaxCount);
                if (randomIndex != randomrecord)
                {
                    randomrecord = randomIndex;
                    break;
                }
            }
            samaraFaceMat.mainTexture = samaratex[randomrecord];
            samaraAni.Play();
        }
        else if (!samaraAni.isPlaying)
        {
            PlayAudio(false);
        }
    }

    public override void ShowMask(bool bActive)
    {
        base.ShowMask(bActive);
        
        if (bActive)
        {
            Renderer render = Masker.Instance.cameraRender;
            render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Vampire);
            render.material.SetColor("_ColorRGB", new Color(189.0f / 255.0f, 189.0f / 255.0f, 189.0f / 255.0f, 1.0f));
        }
        else
        {
            PlayAudio(false);
        }

        ReSetAnimation();
    }

    void ReSetAnimation()
    {
        samaraAni.Stop();
        samaraAni["Take 001"].weight = 1.0f;
        samaraAni["Take 001"].enabled = true;
        samaraAni["Take 001"].time = 0.0f;
        samaraAni.Sample();
        samaraAni["Take 001"].enabled = false;
    }

}

/*
 * Toggles a powered-up look from the first face's mouth. Opening past 45.1 starts the child
 * particle system, puts the saiyajin texture on the material and starts audio. Closing below 10
 * reverses all three. The particle system's isPlaying flag is the only state, so mouth values
 * between 10 and 45.1 keep whichever look is current.
 */
using UnityEngine;

public class Saiyan : MaskBase
{
    private ParticleSystem saiyanPS;
    private Material saiyamat;
    private Texture saiyajin;
    private Texture saiyahei;

    void Awake()
    {
        saiyanPS = gameObject.transform.GetComponentInChildren<ParticleSystem>();

        GameObject child = ResManager.FindChild(transform, "__001");
        SkinnedMeshRenderer skin = child.GetComponent<SkinnedMeshRenderer>();
        // Reading .material gives this renderer its own material instance, so the texture swaps
        // affect only this mesh.
        saiyamat = skin.material;

        string texture = ConfigRes.texturePath + "saiyarenjin";
        saiyajin = ModelManager.LoadModel(texture) as Texture;

        string texture2 = ConfigRes.texturePath + "saiyarenhei";
        saiyahei = ModelManager.LoadModel(texture2) as Texture;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Algorithm algo = Masker.Instance.algorithmData.FirstFaceAlgo;
        if (algo != null)
        {
            if (saiyanPS.isPlaying == true)
            {
                if (algo.MouthOpen < 10)
                {
                    saiyanPS.Stop();
                    saiyamat.mainTexture = saiyahei;
                    PlayAudio(false);
                }
            }
            else
            {
                if (algo.MouthOpen > 45.1f)
                {
                    saiyanPS.Play();
                    saiyamat.mainTexture = saiyajin;
                    PlayAudio(true);
                }
            }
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
            PlayAudio(false);
        }
    }
}

/*
 * Central lookup for mask resources: the MaskItem enum names the masks, the static strings give
 * Resources subfolders, and the GetMask* helpers read per-mask settings from a JSON config. Every
 * helper goes through GetMaskConfigData. It finds the mask by its enum member name under the
 * "Model" object and returns the requested key as text. The helpers then convert that text to an
 * int or a string array as needed.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public static class ConfigRes
{
    public enum MaskItem
    {
        NULL = 0,
        Empty = 1,
        Magic1 = 2,
        Magic3 = 3,
        AnimeHairGirl = 4,
        FrenchMan = 5,
        Rabbitear = 6,
        Rabbitear2 = 7,
        MidRabbit = 8,
        Flower = 9,
        Flower2 = 10,
        Bird = 11,
        FeatherMask = 12,
        LadyHat = 13,
        Face = 14,
        Tear = 15,
        ChiHuaHua = 16,
        Lion = 17,
        FloralHoop = 18,
        FloralHoop2 = 19,
        DaredEvil = 20,
        Police = 21,
        LaserEye = 22,
        SunGlasses = 23,
        SunGlasses2 = 24,
        PumpkinHead = 25,
        PumpkinSmall = 26,
        Helmet = 27,
        Naheaddress = 28,
        Saiyan = 29,
        Astronaut = 30,
        Lantern = 31,
        Pvz = 32,
        PvzOri = 33,
        Vampire = 34,
        VampireBack = 35,
        Hillary = 36,
        HillarySuccess = 37,
        Trump = 38,
        TrumpSuccess = 39,
        HillaryVsTrump = 40,
        Demonhand = 41,
        Demonhand2 = 42,
        Samara = 43,
        Magic4 = 44,
        Magic5 = 45,
        Magic6 = 46,
        SkeletonRed = 47,
        SkeletonBlue = 48,
        Magic3Particle = 49,
        EmoParticle = 50,
        MaskEnd = 51,
    }
    /// <summary>
    /// Half of these sizes, 320 and 240, are the centre offsets Algorithm subtracts from landmark
    /// coordinates.
    /// </summary>
    public static float ImageWidth = 640;   //IPhone摄像头的图片尺寸
    public static float ImageHeigth = 480;  //IPhone摄像头的图片尺寸
    public static string modelPath = "MaskModel/";
    public static string partitlePath = "Particle/";
    public static string audioclip = "AudioClip/";
    public static string materialPath = "Material/";
    public static string texturePath = "Texture/";
    static string maskconfig = "maskconfig";
    public static string uiPath = "UI/";

    public static string getMaskItemName(MaskItem type)
    {
        // Gives the enum member's name, for example MaskItem.Lion gives "Lion"; a value that
        // matches no member gives null.
        return System.Enum.GetName(typeof(MaskItem), type);
    }

    public static string getMaskModelName(MaskItem type)
    {
        return getMaskItemName(type);
    }

    private static JObject maskConfigData;
    static string GetMaskConfigData(MaskItem item, string config)
    {
        // The config is loaded on first use and then kept for all later lookups.
        if(maskConfigData == null)
        {
            maskConfigData = ResManager.Instance.LoadMaskConfig(maskconfig);
        }
        string name = getMaskItemName(item);
        JObject maskmodel = maskConfigData["Model"] as JObject;
        JObject maskbyid = maskmodel[name] as JObject;
        // An unknown mask logs an error and returns string.Empty instead of throwing.
        if (maskbyid != null)
        {
            // For a string value, ToString gives its plain text; for an array it gives JSON text,
            // which GetMaskBindModel parses back.
            return maskbyid[config].ToString();
        }
        Debug.LogError("ConfigRes not found " + name + config);
        return string.Empty;
    }
    public static string GetMaskPartitle(MaskItem type)
    {
        return GetMaskConfigData(type, "Particle");
    }

    public static string GetMaskParticlePath(MaskItem type)
    {
        return GetMaskConfigData(type, "ParticlePath");
    }

    public static string GetMaskAudio(MaskItem type)
    {
        return GetMaskConfigData(type, "Audio");
    }

    public static string GetMaskShader(MaskItem type)
    {
        return GetMaskConfigData(type, "Shader");
    }

    public static string GetMaskMaterial(MaskItem type)
    {
        return GetMaskConfigData(type, "Material");
    }

    public static string GetMaskTexture(MaskItem type)
    {
        return GetMaskConfigData(type, "Texture");
    }

    public static int GetMaskType(MaskItem item)
    {
        string maskType = GetMaskConfigData(item, "Type");
        // Type, Id and CreateState are stored as integer text and read with int.Parse, which
        // throws on non-numeric text.
        return int.Parse(maskType);
    }

    public static string[] GetMaskBindModel(MaskItem item)
    {
        string bindmodel = GetMaskConfigData(item, "BindModel");
        // BindModel holds a JSON array, and each element's text becomes one entry; an empty array
        // yields an empty string array.
        JArray jarr = JArray.Parse(bindmodel);
        List<string> arr = new List<string>();
        if (jarr != null && jarr.Count > 0)
        {
            arr = new List<string>();
            for (int i = 0; i < jarr.Count; i++)
            {
                string bindname = jarr[i].ToString();
                arr.Add(bindname);
            }
        }
        return arr.ToArray();
    }

    public static int GetMaskId(MaskItem item)
    {
        string maskid = GetMaskConfigData(item, "Id");
        return int.Parse(maskid);
    }

    public static int GetMaskCreateState(MaskItem item)
    {
        string id = GetMaskConfigData(item, "CreateState");
        return int.Parse(id);
    }
}

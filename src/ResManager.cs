/*
 * Central access point that owns the model, particle, audio, shader and UI managers, and tracks
 * every mask controller in two groups keyed by mask item. The show group holds masks that receive
 * updates, swipes and face-count changes; the enslaved group holds hidden masks that another mask
 * controls. SwitchModel creates the selected mask, then creates or hides the masks bound to it
 * according to the current face count. Entries may be set to null instead of removed, so every
 * loop skips null values. Init must run before the manager properties or groups are used.
 */
using UnityEngine;
using System.Collections.Generic;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ResManager
{
    private ModelManager modelManager;
    private PartitleManager partitleManager;
    private AudioManager audioManager;
    private ShaderLoader shaderLoader;
    private UIManager uiManager;

    private GameObject[] modelParent;
    private GameObject lightObj;
    private GameObject audioParent;

    /// <summary>
    /// Created lazily on first access to Instance; Init is a separate call.
    /// </summary>
    private static ResManager instance = null;


    /// <summary>
    /// Model type codes from ConfigRes.GetMaskType that ShowBindModel compares against.
    /// </summary>
    const int FaceMaskModelType = 1;//FaceType.SingleFace,对应FaceMask
    const int DoubleFaceMaskModelType = 2; //FaceType.DoubleFace,对应FaceMask2
    const int AnyFaceMaskModelType = 3; //任意人脸数
    /// <summary>
    /// Exclusive upper bound for the enum scan in GetSelectModelItem, which tries the values 1
    /// through 50.
    /// </summary>
    const int MaxMaskItemNum = 51;

    //屏幕存在mask项目总数
    private Dictionary<ConfigRes.MaskItem, MaskBase> dicMaskGroup;
    //存在控制权限的mask
    private Dictionary<ConfigRes.MaskItem, MaskBase> dicEnslavedMaskGroup;

    int MaxMaskCount = 30;

    //单例模式
    public static ResManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Creates both groups and every sub-manager, then calls Init on each sub-manager. Calling it
    /// again replaces them all and drops the tracked masks.
    /// </summary>
    public void Init()
    {
        dicMaskGroup = new Dictionary<ConfigRes.MaskItem, MaskBase>();
        dicEnslavedMaskGroup = new Dictionary<ConfigRes.MaskItem, MaskBase>();

        modelManager = new ModelManager();
        modelManager.Init();

        partitleManager = new PartitleManager();
        partitleManager.Init();

        audioManager = new AudioManager();
        audioManager.Init();

        shaderLoader = new ShaderLoader();
        shaderLoader.Init();

        uiManager = new UIManager();
        uiManager.Init();

        // GameObject.Find returns only active objects, so lightObj stays null if the light is
        // inactive at this point, and ShowLight then does nothing.
        lightObj = GameObject.Find("DirectionalLight");

    }

    public ModelManager ModelMgr
    {
        get
        {
            return modelManager;
        }
    }


    public PartitleManager PartitleMgr
    {
        get
        {
            return partitleManager;
        }
    }


    public AudioManager AudioMgr
    {
        get
        {
            return audioManager;
        }
    }

    public ShaderLoader ShaderMgr
    {
        get
        {
            return shaderLoader;
        }
    }

    public UIManager UIResourceMgr
    {
        get
        {
            return uiManager;
        }
    }

    //读取json配置文件
    public JObject LoadMaskConfig(string path)
    {
        // Returns null when no TextAsset exists at the path. Malformed JSON makes JObject.Parse
        // throw instead.
        TextAsset res = Resources.Load(path) as TextAsset;
        if (res != null)
        {
            string json = res.text;
            JObject jsonOBJ = JObject.Parse(json);
            return jsonOBJ;
        }

        return null;

    }

    /// <summary>
    /// Compares names case-insensitively against each enum value in turn and returns the first
    /// match. For example, "facemask" matches an item named "FaceMask". With no match it logs an
    /// error and returns MaskItem.NULL.
    /// </summary>
    ConfigRes.MaskItem GetSelectModelItem(string selectModel)
    {
        string checkselectmodel = selectModel.ToLower();

        for (int i = 1; i < MaxMaskItemNum; i++)
        {
            ConfigRes.MaskItem item = (ConfigRes.MaskItem)(i);
            string itemname = ConfigRes.getMaskItemName(item);
            itemname = itemname.ToLower();
            if (checkselectmodel.Equals(itemname))
            {
                return item;
            }
        }

        Debug.LogError("GetSelectModelItem not found mask " + selectModel);

        return ConfigRes.MaskItem.NULL;
    }

    //第一步，创建按键项目模型
    public void SwitchModel(string selectModel)
    {
        // Null or empty selections are ignored, and so is any selection made while no face is
        // tracked.
        if (selectModel == null || selectModel.Length == 0)
        {
            return;
        }

        FaceType curFaceType = GetCurFaceType();
        if (curFaceType == FaceType.NoneFace)
        {
            //没有人脸，不创建
            return;
        }

        ConfigRes.MaskItem modelitem = GetSelectModelItem(selectModel);

        // The selected mask is always created under the single-face parent, whatever the face
        // count; only bound models depend on the count.
        ModelMgr.CreateMask(modelitem, FaceType.SingleFace);

        Debug.Log("ResManager CreateMask model1 " + selectModel + " modelitem " + (System.Enum.GetName(typeof(ConfigRes.MaskItem), modelitem)) + " curFaceType " + (System.Enum.GetName(typeof(FaceType), curFaceType)));
        ShowBindModel(modelitem);
    }

    public MaskBase CreateSingleMask(ConfigRes.MaskItem item, FaceType facetype)
    {
        MaskBase control = ModelMgr.CreateMask(item, facetype);

        string itemname = ConfigRes.getMaskItemName(item);

        return control;
    }

    //获取当前人脸数
    FaceType GetCurFaceType()
    {
        int nFaceCount = Masker.Instance.trackerData.GetCurFaceCount();
        // A count of 0 or below gives NoneFace, 1 gives SingleFace, and 2 or more give DoubleFace.
        FaceType curFaceType = nFaceCount <= 0 ? FaceType.NoneFace : (nFaceCount > 1 ? FaceType.DoubleFace : FaceType.SingleFace);

        return curFaceType;
    }

    //第二步 根据绑定关系，创建关联模型
    void ShowBindModel(ConfigRes.MaskItem item)
    {
        // A null list means the item has no bound models. Empty strings in the list are skipped.
        string[] BindModels = ConfigRes.GetMaskBindModel(item);
        if (BindModels != null)
        {
            FaceType curFaceType = GetCurFaceType();
            for (int i = 0; i < BindModels.Length; i++)
            {
                string bindmodel = BindModels[i];
                if (bindmodel.Length > 0)
                {
                    ConfigRes.MaskItem modelitem = GetSelectModelItem(bindmodel);
                    int curmodeltype = ConfigRes.GetMaskType(modelitem);
                    // Any-face models, and double-face models when two faces are tracked, are
                    // created under the second-face parent. A double-face model with one face only
                    // hides an existing controller, and a missing one is a no-op. Single-face
                    // bound models are not created here.
                    Debug.Log("ResManager CreateMask model2 " + bindmodel + " modeltype " + curmodeltype);

                    //两个特效模型及人脸匹配，则创建
                    if (curmodeltype == AnyFaceMaskModelType || (curmodeltype == DoubleFaceMaskModelType && curFaceType == FaceType.DoubleFace))
                    {
                        ModelMgr.CreateMask(modelitem, FaceType.DoubleFace);
                    }
                    else if (curmodeltype == DoubleFaceMaskModelType && curFaceType == FaceType.SingleFace)
                    {
                        //第二脸存在，先隐藏第二脸所在Mask
                        ShowEnslavedModel(modelitem, false);
                    }

                }
            }
        }
    }


    /// <summary>
    /// Only show-group masks are notified. Values are copied into a list first, because a callback
    /// that changes dicMaskGroup during the foreach would make it throw.
    /// </summary>
    public void OnFaceCountChange()
    {
        List<MaskBase> listMask = new List<MaskBase>();

        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask.Add(item);
            }
        }

        for (int i = 0; i < listMask.Count; i++)
        {
            listMask[i].OnFaceCountChange();
        }

    }

    //是否在显示列表中
    public bool IsMaskOnShowList(MaskBase mask)
    {
        // A key mapped to null counts as absent, because ShowEnslavedModel leaves null
        // placeholders.
        if (dicMaskGroup.ContainsKey(mask.MaskItem) && dicMaskGroup[mask.MaskItem] != null)
        {
            return true;
        }

        return false;
    }

    //是否在隐藏列表中
    public bool IsMaskOnEnslavedList(MaskBase mask)
    {
        if (dicEnslavedMaskGroup.ContainsKey(mask.MaskItem) && dicEnslavedMaskGroup[mask.MaskItem] != null)
        {
            return true;
        }

        return false;
    }

    //切换到展示列表
    public void AddMaskToShowGroup(MaskBase mask)
    {
        // Moves the mask by removing its key from the enslaved group instead of nulling it.
        dicMaskGroup[mask.MaskItem] = mask;
        if(dicEnslavedMaskGroup.ContainsKey(mask.MaskItem))
        {
            dicEnslavedMaskGroup.Remove(mask.MaskItem);
        }
        string itemname = System.Enum.GetName(typeof(ConfigRes.MaskItem), mask.MaskItem);
        Debug.Log("ResManager AddMaskToShowGroup + count = " + dicMaskGroup.Count + " curadd name = " + itemname);
    }

    //切换到隐藏列表
    public void AddMaskToEnslavedGroup(MaskBase mask)
    {
        // Mirror of AddMaskToShowGroup, moving the mask into the enslaved group.
        dicEnslavedMaskGroup[mask.MaskItem] = mask;
        if (dicMaskGroup.ContainsKey(mask.MaskItem))
        {
            dicMaskGroup.Remove(mask.MaskItem);
        }
        string itemname = System.Enum.GetName(typeof(ConfigRes.MaskItem), mask.MaskItem);
        Debug.Log("ResManager AddMaskToHideGroup + count = " + dicEnslavedMaskGroup.Count + " curadd name = " + itemname);
    }

    /// <summary>
    /// Every mask in both groups gets OnExit. Permanent masks are hidden and kept, and all others
    /// are destroyed with the given flag. Both groups are then emptied and the kept masks are
    /// re-added to the enslaved group, so they survive for reuse but receive no updates.
    /// </summary>
    public void ClearCurShowMask(bool bClearComplete)
    {
        List<MaskBase> listMask = new List<MaskBase>();

        List<MaskBase> listMask1 = new List<MaskBase>();
        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask1.Add(item);
            }
        }

        foreach (MaskBase mask in listMask1)
        {
            mask.OnExit();
            if (mask.IsModelPermanent())
            {
                mask.ShowMask(false);
                listMask.Add(mask);
            }
            else
            {
                mask.Destroy(bClearComplete);
            }
        }

        List<MaskBase> listMask2 = new List<MaskBase>();
        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicEnslavedMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask2.Add(item);
            }
        }
        foreach (MaskBase mask in listMask2)
        {
            mask.OnExit();
            if (mask.IsModelPermanent())
            {
                mask.ShowMask(false);
                listMask.Add(mask);
            }
            else
            {
                mask.Destroy(bClearComplete);
            }
        }

        // The groups are cleared only after both loops, so the copies above can be iterated while
        // masks are destroyed.
        dicMaskGroup.Clear();
        dicEnslavedMaskGroup.Clear();

        foreach (MaskBase mask in listMask)
        {
            dicEnslavedMaskGroup.Add(mask.MaskItem,mask);
        }
    }

    /// <summary>
    /// Updates only show-group masks, iterating a copy so that updates may move masks between
    /// groups.
    /// </summary>
    public void OnUpdate()
    {
        List<MaskBase> listMask = new List<MaskBase>();

        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask.Add(item);
            }
        }

        foreach (MaskBase mask in listMask)
        {
            mask.OnUpdate();
        }

    }

    public void ShowFaceMask(bool bShow)
    {
        List<MaskBase> listMask = new List<MaskBase>();
        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask.Add(item);
            }
        }

        foreach(MaskBase mask in listMask)
        {
            // Calls ShowMask only on masks whose visibility differs from the request.
            if (mask.IsFaceMaskShow() != bShow)
            {
                mask.ShowMask(bShow);
            }
        }
    }
    

    /// <summary>
    /// Searches both groups. The enslaved search runs second, so a non-null entry there wins over
    /// one in the show group. Returns null when neither group holds a controller for the item.
    /// </summary>
    public MaskBase GetMaskControl(ConfigRes.MaskItem item)
    {
        MaskBase control = null;

        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            ConfigRes.MaskItem key = kvp.Key;
            MaskBase item2 = kvp.Value;
            if (key == item && item2!=null)
            {
                control = item2;
                break;
            }
        }

        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicEnslavedMaskGroup)
        {
            ConfigRes.MaskItem key = kvp.Key;
            MaskBase item2 = kvp.Value;
            if (key == item && item2 != null)
            {
                control = item2;
                break;
            }
        }

        return control;
    }

    /// <summary>
    /// Shows or hides the controller and swaps it between groups. The other group keeps the key
    /// with a null value instead of losing it. A null controller is ignored.
    /// </summary>
    public void ShowEnslavedModel(ref MaskBase control, bool bShow)
    {
        if (control != null)
        {
            string itemname = System.Enum.GetName(typeof(ConfigRes.MaskItem), control.MaskItem);
            control.ShowMask(bShow);

            if (!bShow)
            {
                dicMaskGroup[control.MaskItem] = null;
                dicEnslavedMaskGroup[control.MaskItem] = control;
                Debug.Log("ShowModel add to enslavedlist = " + itemname);
            }
            else
            {
                dicMaskGroup[control.MaskItem] = control;
                dicEnslavedMaskGroup[control.MaskItem] = null;
                Debug.Log("ShowModel add to showlist = " + itemname);
            }
        }
    }

    /// <summary>
    /// Looks the controller up in both groups first, so an item with no registered controller
    /// changes nothing and returns null.
    /// </summary>
    public MaskBase ShowEnslavedModel(ConfigRes.MaskItem item, bool bShow)
    {
        MaskBase control = GetMaskControl(item);
        ShowEnslavedModel(ref control, bShow);
        return control;
    }

    /// <summary>
    /// Iterates a copy of the show group so that swipe handlers may change the groups.
    /// </summary>
    public void OnSwipUp()
    {
        List<MaskBase> listMask = new List<MaskBase>();
        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                listMask.Add(item);
            }
        }
        foreach (MaskBase mask in listMask)
        {
            mask.OnSwipeUp();
        }
    }

    /// <summary>
    /// Reaches masks in both groups, enslaved ones included.
    /// </summary>
    public void OnSwitchSound()
    {
        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                item.OnSwitchSound();
            }
        }

        foreach (KeyValuePair<ConfigRes.MaskItem, MaskBase> kvp in dicEnslavedMaskGroup)
        {
            MaskBase item = kvp.Value;
            if (item != null)
            {
                item.OnSwitchSound();
            }
        }

    }


    /// <summary>
    /// SingleFace maps to the "FaceMask" object in slot 0. Every other face type, NoneFace
    /// included, maps to "FaceMask2" in slot 1. A found object is cached per slot, and a null
    /// result is looked up again next time.
    /// </summary>
    public GameObject GetModelParent(FaceType type)
    {
        if (modelParent == null)
        {
            modelParent = new GameObject[2];
        }

        string name = string.Empty;
        int index = 0;

        if (type == FaceType.SingleFace)
        {
            name = "FaceMask";
            index = 0;
        }
        else
        {
            name = "FaceMask2";
            index = 1;
        }

        if (modelParent[index] == null)
        {
            modelParent[index] = GameObject.Find(name);
        }

        return modelParent[index];

    }

    /// <summary>
    /// Includes inactive objects and the parent itself, and returns the first object whose name
    /// matches exactly. Returns null when none matches.
    /// </summary>
    public static GameObject FindChild(Transform parent, string name)
    {
        Transform[] children = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    public void ShowLight(bool bShow)
    {
        if (lightObj != null)
        {
            lightObj.SetActive(bShow);
        }
    }



    /// <summary>
    /// Found lazily and cached once found; stays null and is retried while no active "Audio" object
    /// exists.
    /// </summary>
    public GameObject GetAudioParent()
    {
        if (audioParent == null)
        {
            audioParent = GameObject.Find("Audio");
        }

        return audioParent;
    }



    /// <summary>
    /// Drops the item's cached resources in all four managers, then asks Unity to unload
    /// unreferenced assets and forces a garbage collection. This is costly, so it suits occasional
    /// calls rather than per-frame use.
    /// </summary>
    public void Destroy(ConfigRes.MaskItem type)
    {
        modelManager.DestroyModel(type);
        partitleManager.DestroyPaititle(type);
        audioManager.DestroyAudio(type);
        UIResourceMgr.DestroyUI(type);

        Resources.UnloadUnusedAssets();
        System.GC.Collect(); 
    }
};

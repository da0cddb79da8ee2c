/*
 * Loads mask model prefabs from Resources, caches them per mask item, and turns them into scene
 * objects that carry a MaskBase controller. CreateMask first reuses any object with the item's
 * name that already sits under the face parent. Otherwise it instantiates the cached prefab, and
 * if no prefab loads it builds an empty object so the controller still exists. AddControlerToModel
 * sets up each new controller and registers it with ResManager's show or enslaved group, based on
 * the item's create state. Init must run before any load, because it creates the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelManager
{
    public delegate void onCreateMaskSuccess(MaskBase item);

    /// <summary>
    /// Prefab cache keyed by mask item. Only successful loads are stored, so a missing prefab is
    /// looked up again on every call.
    /// </summary>
    private Dictionary<ConfigRes.MaskItem, GameObject> resMaskModel;

    public ModelManager()
    {
    }

    public void Init()
    {
        resMaskModel = new Dictionary<ConfigRes.MaskItem, GameObject>();
    }

    public static Object LoadModel(string name)
    {
        Object res = Resources.Load(name);
        return res;
    }

    /// <summary>
    /// Builds the path from ConfigRes.modelPath plus the item's model name. Returns null when no
    /// GameObject is found at that path, and nothing is cached in that case.
    /// </summary>
    public GameObject LoadModel(ConfigRes.MaskItem type)
    {
        GameObject res = null;

        if (!resMaskModel.TryGetValue(type, out res))
        {
            string path = ConfigRes.modelPath + ConfigRes.getMaskModelName(type);
            res = LoadModel(path) as GameObject;
            if (res != null)
            {
                resMaskModel.Add(type, res);
            }
        }

        return res;
    }


    /// <summary>
    /// Gives the same result as LoadModel(type): a cache hit returns at once, and otherwise
    /// LoadModel checks the cache again and then loads.
    /// </summary>
    public GameObject FindModel(ConfigRes.MaskItem type)
    {
        GameObject res = null;
        if (!resMaskModel.TryGetValue(type, out res))
        {
            res = LoadModel(type);
        }

        return res;
    }

    /// <summary>
    /// The callback, when given, receives the same controller that is returned. It is not called on
    /// the path that returns null.
    /// </summary>
    public MaskBase CreateMask(ConfigRes.MaskItem item, FaceType type = FaceType.SingleFace, onCreateMaskSuccess onSuccess = null)
    {
        string name = ConfigRes.getMaskItemName(item);

        GameObject parent = ResManager.Instance.GetModelParent(type);
        // Searches the whole subtree, inactive objects included, so a hidden earlier instance is
        // reused instead of being created twice.
        GameObject obj = ResManager.FindChild(parent.transform, name);
        if (obj != null)
        {
            Debug.LogWarning("CreateMask Already Exist " + name);

            // The controller type is resolved from the item name, so the item name must match a
            // MaskBase subclass name for this lookup to return a component.
            MaskBase control = obj.GetComponent(System.Type.GetType(name)) as MaskBase;
            if (control == null)
            {
                control = AddControlerToModel(item, type, obj);
            }
            else
            {
                // An existing controller goes back into the show group only when it is not under
                // another mask's control.
                if (!control.IsControlByOthers())
                {
                    ResManager.Instance.AddMaskToShowGroup(control);
                }
            }

            if (onSuccess != null)
            {
                onSuccess(control);
            }

            return control;
        }

        // The object name is set to the item name so that the FindChild lookup above finds this
        // instance on the next call.
        GameObject model = LoadModel(item);
        if (model != null)
        {
            GameObject modelObj = Object.Instantiate(model, null) as GameObject;
            if (modelObj != null)
            {
                modelObj.transform.SetParent(parent.transform);
                modelObj.name = name;

                MaskBase maskControl = AddControlerToModel(item, type, modelObj);

                if (onSuccess != null)
                {
                    onSuccess(maskControl);
                }

                return maskControl;
            }
            else
            {
                Debug.LogError("Instantiate faild " + name);
            }
        }
        else
        {
            // Without a prefab, an empty object named after the item is created so that the
            // controller's logic still runs.
            GameObject emptyModel = new GameObject(name);
            emptyModel.transform.SetParent(parent.transform);
            MaskBase emptyControl = AddControlerToModel(item, type, emptyModel);

            if (onSuccess != null)
            {
                onSuccess(emptyControl);
            }

            return emptyControl;
        }

        // Reached only when Instantiate returned null.
        Debug.LogError("ModelManager CreateMask faild " + name);

        return null;
    }


    private MaskBase AddControlerToModel(ConfigRes.MaskItem item, FaceType type, GameObject objModel)
    {
        string name = ConfigRes.getMaskItemName(item);

        // The component type comes from the item name, in the same way as the GetComponent lookup
        // in CreateMask.
        MaskBase control = objModel.AddComponent(System.Type.GetType(name)) as MaskBase;

        control.MaskItem = item;
        control.faceType = type;
        control.InitResource();

        //应该被别人支配
        CreateState state = (CreateState)(ConfigRes.GetMaskCreateState(item));

        // The create state comes from ConfigRes as an integer cast to CreateState. It decides
        // below whether the mask starts in the enslaved group.
        Debug.Log("AddControlerToModel createstate = " + (int)state);
        control.SetCreateState(state);

        //别人支配
        if (control.IsControlByOthers())
        {
            // Enslaved masks are hidden and stored in the enslaved group. All other masks also
            // start hidden, but they join the show group.
            Debug.Log("AddControlerToModel ShowModel false name = " + name);
            ResManager.Instance.ShowEnslavedModel(ref control, false);
        }
        else
        {
            control.ShowMask(false);
            ResManager.Instance.AddMaskToShowGroup(control);
        }

        return control;
    }



    /// <summary>
    /// Only drops the cached prefab reference and leaves scene instances untouched. Returns false
    /// when nothing was cached for the item.
    /// </summary>
    public bool DestroyModel(ConfigRes.MaskItem type)
    {
        GameObject res = null;
        if (resMaskModel.TryGetValue(type, out res))
        {
            resMaskModel.Remove(type);

            return true;
        }

        return false;
    }


};

/*
 * Keeps UI objects under the scene's Canvas, grouped by mask-item name, so each mask's UI can be
 * shown, hidden or destroyed together. Init must run first because it creates the dictionary and
 * finds the Canvas that the other methods use. ShowUI toggles an object already in a group and
 * otherwise falls back to LoadUI, which instantiates the prefab at ConfigRes.uiPath plus name when
 * the Canvas lookup finds nothing. LoadUI then resets the object's local transform and records it
 * in the group.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager  {
    //显示的资源，按照Mask来分类。
    private Dictionary<string, List<GameObject>> resOnShowUI;
    GameObject objCanvas;
    public UIManager()
    {
    }

    public void Init()
    {
        resOnShowUI = new Dictionary<string, List<GameObject>>();
        objCanvas = GameObject.Find("Canvas");
    }

    void LoadUI(ConfigRes.MaskItem item, string name, ref List<GameObject> list, bool bShow)
    {
        Debug.Log("LoadUI name = " + name);
        string key = ConfigRes.getMaskItemName(item);
        string path = ConfigRes.uiPath + name;
        GameObject resObj = null;
        
        resObj = ResManager.FindChild(objCanvas.transform, name);
        
        if(resObj == null)
        {
            GameObject tempObj = Resources.Load(path) as GameObject;
            resObj = Object.Instantiate(tempObj, objCanvas.transform) as GameObject;
            resObj.transform.parent = objCanvas.transform;
            resObj.name = name;
            resObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            resObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            resObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        Debug.Log(string.Format("LoadUI x {0} y {1} z {2}",
            resObj.transform.localPosition.x, resObj.transform.localPosition.y, resObj.transform.localPosition.z));
        resObj.SetActive(bShow);
        // list is null only when the key has no group yet, and the new list is then added to the
        // dictionary. Otherwise the list is the same reference stored in the dictionary, so
        // appending to it updates the group.
        if (null == list)
        {
            list = new List<GameObject>();
            list.Add(resObj);
            resOnShowUI.Add(key, list);
        }
        else
        {
            list.Add(resObj);
        }
    }

    public void ShowUI(ConfigRes.MaskItem item, string name, bool bShow)
    {
        Debug.Log("ShowUI name = " + name + " show " + bShow);
        string key = ConfigRes.getMaskItemName(item);
        GameObject findObj = null;
        List<GameObject> list = null;
        if (resOnShowUI.TryGetValue(key, out list))
        {
            foreach (GameObject obj in list)
            {
                if (obj.name == name)
                {
                    findObj = obj;
                    findObj.SetActive(bShow);
                    Debug.Log("ShowUI name find " + name);
                    break;
                }
            }

            if (findObj == null)
            {
                // The group exists but has no object with this name, so the new object is appended
                // to that same list.
                LoadUI(item, name, ref list, bShow);
            }
        }
        else
        {
            LoadUI(item, name, ref list, bShow);
        }
    }

    public bool DestroyUI(ConfigRes.MaskItem item)
    {
        string key = ConfigRes.getMaskItemName(item);
        List<GameObject> list = null;
        if (resOnShowUI.TryGetValue(key, out list))
        {
            foreach(GameObject res in list)
            {
                GameObject.Destroy(res);
            }

            list.Clear();
        }

        // Remove also runs when the key is missing, which Dictionary.Remove tolerates, so the
        // method returns true in every case.
        resOnShowUI.Remove(key);
        return true;
    }
}

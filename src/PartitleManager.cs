/*
 * Loads particle prefabs from Resources for each mask item and plays or stops them inside a mask's
 * transform tree. Play first looks for an effect already attached under its configured name and
 * restarts it. Otherwise it instantiates the cached prefab, names it so later calls find it, and
 * parents it at the configured attach point. Init must run before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartitleManager
{

    /// <summary>
    /// Only prefabs that loaded are cached, so a missing prefab is retried on each lookup.
    /// </summary>
    private Dictionary<ConfigRes.MaskItem, GameObject> resMaskPartitle;
    public PartitleManager()
    {
    }

    public void Init()
    {
        resMaskPartitle = new Dictionary<ConfigRes.MaskItem, GameObject>();
    }

    public GameObject LoadPartitle(ConfigRes.MaskItem type)
    {
        GameObject obj = null;

        if (!resMaskPartitle.TryGetValue(type, out obj))
        {
            string path = ConfigRes.partitlePath + ConfigRes.GetMaskPartitle(type);
            obj = Resources.Load(path) as GameObject;
            if (obj != null)
            {
                resMaskPartitle.Add(type, obj);
            }
        }

        return obj;
    }

    public GameObject FindPartitle(ConfigRes.MaskItem type)
    {
        GameObject obj = null;

        if (!resMaskPartitle.TryGetValue(type, out obj))
        {
            obj = LoadPartitle(type);
        }

        return obj;
    }

    public void Play(bool bPlay, ConfigRes.MaskItem type, Transform maskroot, bool bLoop)
    {
        ParticleSystem system = null;
        string path = ConfigRes.GetMaskPartitle(type);
        // The instance is looked up by the same string it is named with below, so a second Play
        // reuses the earlier clone.
        Transform child = maskroot.Find(path);
        if (child != null)
        {
            system = child.GetComponentInChildren<ParticleSystem>();
        }

        if (bPlay)
        {
            if (system != null)
            {
                system.Play();
            }
            else
            {
                GameObject item = FindPartitle(type);
                GameObject clone = Object.Instantiate(item) as GameObject;
                if (clone != null)
                {
                    clone.name = path;
                    string parentpath = ConfigRes.GetMaskParticlePath(type);

                    Transform childparent = maskroot.Find(parentpath);
                    // The attach point comes from a separate ConfigRes path, so the clone may sit
                    // deeper than maskroot's direct children.
                    clone.transform.SetParent(childparent);

                    ParticleSystem psystem = clone.GetComponentInChildren<ParticleSystem>();
                    if (psystem != null)
                    {
                        // Non-looping clones are destroyed after one duration of their first
                        // particle system, so a later Play creates a new clone.
                        psystem.loop = bLoop;
                        psystem.Play(true);
                        if (!bLoop)
                        {
                            Object.Destroy(clone, psystem.duration);
                        }
                    }
                }
            }
        }
        else
        {
            if (system != null)
            {
                // GetComponentInChildren checks the object itself first, so this stops the system
                // found above when it has one.
                ParticleSystem subsystem = system.GetComponentInChildren<ParticleSystem>();
                if (subsystem != null)
                {
                    subsystem.Stop();
                }
            }
        }
    }

    public bool DestroyPaititle(ConfigRes.MaskItem type)
    {
        GameObject res = null;
        if (resMaskPartitle.TryGetValue(type, out res))
        {
            // Unloads the cached prefab asset before removing the entry. Returns false when the
            // item was never loaded.
            Resources.UnloadAsset(res);
            resMaskPartitle.Remove(type);

            return true;
        }

        return false;

    }


};

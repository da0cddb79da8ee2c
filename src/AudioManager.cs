/*
 * Loads audio clips from Resources by name and caches them, and tracks one AudioSource per name on
 * a child object of a mask root. Init must be called first, since both dictionaries are created
 * there. Play reuses a source only when it already sits under the given root and otherwise creates
 * one. DestroyAudio unloads the clip and destroys the source object.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class AudioManager
{
    Dictionary<string, AudioClip> resMaskAudio;
    Dictionary<string, AudioSource> resPlaying;
    public AudioManager()
    {
    }

    public void Init()
    {
        resMaskAudio = new Dictionary<string, AudioClip>();
        resPlaying = new Dictionary<string, AudioSource>();
    }

    public AudioClip LoadAudio(string name)
    {
        AudioClip clip = null;
        // A failed load is not cached, so a missing clip is looked up in Resources again on every
        // call.
        if (!resMaskAudio.TryGetValue(name, out clip))
        {
            string path = ConfigRes.audioclip + name;
            clip = Resources.Load(path) as AudioClip;
            if (clip != null)
            {
                resMaskAudio.Add(name, clip);
            }
        }
        return clip;
    }

    AudioClip FindAudio(string name)
    {
        AudioClip clip = null;
        // LoadAudio repeats this cache check before loading.
        if (!resMaskAudio.TryGetValue(name, out clip))
        {
            clip = LoadAudio(name);
        }
        return clip;
    }

    public void Play(bool bPlay, ConfigRes.MaskItem type, Transform maskroot, bool bLoop = false)
    {
        string name = ConfigRes.GetMaskAudio(type);
        Play(bPlay, name, maskroot, bLoop);
    }

    public AudioSource Play(bool bPlay, string name, Transform maskroot, bool bLoop = false)
    {
        AudioSource audiosource = null;
        // A missing entry is only logged; audiosource stays null, and the branches below handle
        // that.
        if (!resPlaying.TryGetValue(name, out audiosource))
        {
            Debug.Log("Not Found audio name = " + name + " bPlay " + bPlay);
        }
        if (bPlay)
        {
            bool mute = Masker.Instance.AudioMute;
            // On reuse, mute is refreshed from Masker.Instance.AudioMute and play restarts only if
            // stopped; bLoop is not applied to a reused source.
            if(audiosource != null && audiosource.gameObject.transform.parent == maskroot)
            {
                audiosource.mute = mute;
                Debug.Log("audio is playing name = " + name + " mute = " + mute + " isplaying " + audiosource.isPlaying);
                if(!audiosource.isPlaying)
                {
                    audiosource.Play();
                }
                resPlaying[name] = audiosource;
            }
            else
            {
                // The new child is named "Sound_" + name. Its source overwrites the dictionary
                // entry, so only the newest source per name is tracked.
                string objectName = GetAudioObjectName(name);
                GameObject maskobject = new GameObject(objectName);
                maskobject.transform.SetParent(maskroot);
                audiosource = maskobject.AddComponent<AudioSource>();
                audiosource.clip = FindAudio(name);
                audiosource.loop = bLoop;
                audiosource.mute = mute;
                audiosource.Play();
                resPlaying[name] = audiosource;
                Debug.Log("audio is create play name = " + name + " mute = " + mute + " bLoop " + bLoop);
            }
        }
        else if (audiosource != null && audiosource.isPlaying && audiosource.gameObject.transform.parent == maskroot)
        {
            // Stopping needs the source to be playing and parented to this same maskroot.
            Debug.Log("audio is stop name = " + name);
            audiosource.Stop();
        }
        // Returns the source that was reused, created or stopped, or null when none was found and
        // bPlay was false.
        return audiosource;
    }

    public void MuteSound(bool bMute)
    {
        // Applies to every tracked source, whether or not it is playing.
        foreach (KeyValuePair<string, AudioSource> obj in resPlaying)
        {
            AudioSource audio = obj.Value;
            if (audio != null)
            {
                audio.mute = bMute;
            }
        }
    }

    static public string GetAudioObjectName(string name)
    {
        return "Sound_" + name;

    }
    static public string GetAudioObjectName(ConfigRes.MaskItem item)
    {
        string name = ConfigRes.GetMaskAudio(item);
        return "Sound_" + name;
    }

    public bool DestroyAudio(ConfigRes.MaskItem type)
    {
        string name = ConfigRes.GetMaskAudio(type);
        return DestroyAudio(name);
    }

    public bool DestroyAudio(string name)
    {
        AudioClip clip = null;
        // Cleanup happens only for a cached clip. If the clip was never loaded, any tracked source
        // is left in place and false is returned.
        if (resMaskAudio.TryGetValue(name, out clip))
        {
            Resources.UnloadAsset(clip);
            resMaskAudio.Remove(name);
            AudioSource audiosource = null;
            if(resPlaying.TryGetValue(name, out audiosource))
            {
                Object.Destroy(audiosource.gameObject);
                resPlaying.Remove(name);
            }
            return true;
        }
        return false;
    }
}

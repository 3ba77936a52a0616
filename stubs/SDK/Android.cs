// Stand-in for the Android side: the native call bridge, which answers a video ad as the Android ad SDK would,
// by messaging the MangerInstance object over the next frames, and the Android sound pool.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AndroidSDKHelper
{
    public static void FuncCall(string name, params object[] args)
    {
        Debug.Log("Android: " + name);
        GameObject host = GameObject.Find("MangerInstance");
        if (name != "showVideoAd" || host == null) return;
        MonoBehaviour receiver = host.GetComponent<MonoBehaviour>();
        receiver.Invoke("onAdLoadSuccess", 0.1f);
        receiver.Invoke("onAdVideoPlay", 0.2f);
        receiver.Invoke("onAdVideoStop", 1.2f);
        receiver.Invoke("onAdClose", 1.3f);
    }
}

public class SoundPlayForAndroid
{
    static SoundPlayForAndroid instance;
    public readonly HashSet<string> loaded = new HashSet<string>();
    public readonly HashSet<string> looping = new HashSet<string>();

    public static SoundPlayForAndroid GetInstance()
    {
        if (instance == null) instance = new SoundPlayForAndroid();
        return instance;
    }

    // Loads the sound once and plays it; with isLoop it plays on until it is unloaded.
    public void PlaySound(string path, float volume, bool isLoop)
    {
        if (loaded.Add(path)) Debug.Log("SoundPool: load " + path);
        Debug.Log("SoundPool: play " + path + " volume " + volume + (isLoop ? " loop" : ""));
        if (isLoop) looping.Add(path);
    }

    // A name unloads that path, or every path ending in /name.
    public void UnloadSound(string name)
    {
        foreach (string path in loaded.Where(p => p == name || p.EndsWith("/" + name)).ToList())
        {
            loaded.Remove(path);
            looping.Remove(path);
            Debug.Log("SoundPool: unload " + path);
        }
    }

    public void ReleaseAllSound()
    {
        loaded.Clear();
        looping.Clear();
        Debug.Log("SoundPool: release all");
    }
}

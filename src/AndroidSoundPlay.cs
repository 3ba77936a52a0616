/*
 * Static wrappers that forward sound playback and release to the SoundPlayForAndroid singleton,
 * building each clip key from the type and name joined by a slash.
 */
using UnityEngine;

public class AndroidSoundPlay 
{

    public static void UnLoadSound(string soundType,string soundName = "")
    {
        // soundType is not used when unloading, and a null or empty name releases every sound
        // instead of one.
        if(string.IsNullOrEmpty(soundName))
        {
            SoundPlayForAndroid.GetInstance().ReleaseAllSound();
        }
        else
        {
            SoundPlayForAndroid.GetInstance().UnloadSound(soundName);
        }      
    }

    public static void ReleaseAllSound()
    {
        SoundPlayForAndroid.GetInstance().ReleaseAllSound();
    }

    public static void  PlaySound(string soundName,string soundType, float volume = 1, bool isLoop = false)
    {
        // For example, type "sfx" and name "hit" give the key "sfx/hit".
        SoundPlayForAndroid.GetInstance().PlaySound(soundType + "/" + soundName, volume, isLoop);
    }
}

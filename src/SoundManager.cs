using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One AudioSource a sound, its clip from Resources/Sound. On Android the effect sounds go through the Android sound pool.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum SoundType
    {
        bgm,
        GetMoney,
        uplevel,
        luqipengshe,
        dazaoqiliu,
    }

    private Dictionary<SoundType, AudioSource> sources = new Dictionary<SoundType, AudioSource>();

    AudioSource GetSource(SoundType type)
    {
        AudioSource source;
        if (!sources.TryGetValue(type, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sound/" + type);
            sources[type] = source;
        }
        return source;
    }

    /// <summary>
    /// Loops the music; with isRestart false a playing track goes on where it is.
    /// </summary>
    public void PlayBgm(bool isRestart = true)
    {
        AudioSource source = GetSource(SoundType.bgm);
        source.loop = true;
        if (isRestart || !source.isPlaying)
        {
            source.Play();
        }
    }

    public void StopSound(SoundType type)
    {
        GetSource(type).Stop();
    }

    /// <summary>
    /// isOnly leaves the sound alone while it still plays; priority is the source's priority (0 highest).
    /// </summary>
    public void PlaySound(SoundType type, bool isOnly = false, int priority = 0)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidSoundPlay.PlaySound(type.ToString(), "Sound", AudioListener.volume);
            return;
        }
        AudioSource source = GetSource(type);
        if (isOnly && source.isPlaying)
        {
            return;
        }
        source.priority = priority;
        source.Play();
    }
}

/*
 * Holds static audio sources and a table of clips by name, so any script can play sounds through
 * static methods. Awake finds five AudioSource children by path and fills DicAudioClip from the
 * inspector array, so the static methods work only after this component has woken. Two static
 * flags control playback: background music, and all sound effects. Each Play method replaces its
 * source's clip, which cuts off any sound still playing on that source. OnDestroy empties the
 * shared table so that a later instance's Awake can fill it again without duplicate keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public static AudioSource AudioBg;
    public static AudioSource AudioEffect;
    public static AudioSource AudioSkillEffect;
    public static AudioSource AudioWaterSplashEffect;
    public static AudioSource AudioCrystalEffect;
    public AudioClip[] ArrayAudioClip;

    /// <summary>
    /// Static, so it is shared by every scene and every caller. The keys are the clip asset names.
    /// </summary>
    public static Dictionary<string, AudioClip> DicAudioClip = new Dictionary<string, AudioClip>();

    public static bool IsAudioBgOpen = true;
    public static bool IsAudioEffectOpen = true;

    void Awake()
    {
        AudioBg = GameObject.Find("AudioManager/AudioByBgMusic").GetComponent<AudioSource>();
        AudioEffect = GameObject.Find("AudioManager/AudioByDzMusic").GetComponent<AudioSource>();
        AudioSkillEffect = GameObject.Find("AudioManager/AudioSkillEffect").GetComponent<AudioSource>();
        AudioWaterSplashEffect = GameObject.Find("AudioManager/AudioWaterSplash").GetComponent<AudioSource>();
        AudioCrystalEffect = GameObject.Find("AudioManager/AudioCrystalEffect").GetComponent<AudioSource>();
        foreach (AudioClip ac in ArrayAudioClip)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name, so clip names in
            // ArrayAudioClip must be unique.
            DicAudioClip.Add(ac.name, ac);
        }
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic()
    {
        if (!IsAudioBgOpen)
        {
            return;
        }
        // Needs a clip named BgMusic, otherwise the indexer throws KeyNotFoundException. The
        // effect methods instead check ContainsKey and skip unknown names.
        AudioBg.clip = DicAudioClip["BgMusic"];
        AudioBg.Play();
    }
    /// <summary>
    /// 播放WaterSplash音效
    /// </summary>
    /// <param name="name">音效名称</param>
    public static void PlayWaterSplash(string name)
    {
        if (!IsAudioEffectOpen)
        {
            return;
        }
        // An unknown name is ignored and plays nothing.
        if (DicAudioClip.ContainsKey(name))
        {
            AudioWaterSplashEffect.clip = DicAudioClip[name];
            AudioWaterSplashEffect.Play();
        }
    }
    /// <summary>
    /// 播放SkillEffect音效
    /// </summary>
    /// <param name="name">音效名称</param>
    public static void PlaySkillEffect(string name)
    {
        if (!IsAudioEffectOpen)
        {
            return;
        }
        if (DicAudioClip.ContainsKey(name))
        {
            AudioSkillEffect.clip = DicAudioClip[name];
            AudioSkillEffect.Play();
        }
    }
    /// <summary>
    /// 播放CrystalEffect音效
    /// </summary>
    /// <param name="name">音效名称</param>
    public static void PlayCrystalEffect(string name)
    {
        if (!IsAudioEffectOpen)
        {
            return;
        }
        if (DicAudioClip.ContainsKey(name))
        {
            AudioCrystalEffect.clip = DicAudioClip[name];
            AudioCrystalEffect.Play();
        }
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name">音效名称</param>
    public static void PlayAudioEffect(string name)
    {
        if (!IsAudioEffectOpen)
        {
            return;
        }
        if (DicAudioClip.ContainsKey(name))
        {
            AudioEffect.clip = DicAudioClip[name];
            AudioEffect.Play();
        }
    }
    /// <summary>
    /// 关闭背景音乐跳转场景时继续播放
    /// </summary>
    public static void StopBgMusic()
    {
        // Works as a toggle. With the flag on, the music pauses and the flag turns off; with it
        // off, the music plays again and the flag turns on. The first call with the default true
        // pauses the music.
        AudioBg.clip = DicAudioClip["BgMusic"];
        if (IsAudioBgOpen)
        {
            AudioBg.Pause();
        }
        else
        {
            AudioBg.Play();
        }
        IsAudioBgOpen = !IsAudioBgOpen;
    }
    /// <summary>
    /// 关闭跳转场景播放的音乐
    /// </summary>
    public static void StopAudioEffect()
    {
        // Only flips the flag. Sounds already playing continue, and new effect calls are blocked
        // while the flag is false.
        IsAudioEffectOpen = !IsAudioEffectOpen;
    }

    void OnDestroy()
    {
        DicAudioClip.Clear();
    }
}

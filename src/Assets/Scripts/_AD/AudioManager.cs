/*
 * Adds an AudioSource at Awake that loops Resources/Audio/bg from the start; PauseBg pauses it,
 * and any later gain of application focus resumes it.
 */
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐。
/// 开屏广告、提现跳微信时暂停，回到游戏后继续
/// </summary>
public class AudioManager : UnityDoDesSingle<AudioManager>
{
    private AudioSource bgSource;

    void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.clip = Resources.Load<AudioClip>("Audio/bg");
        bgSource.loop = true;
        bgSource.Play();
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseBg()
    {
        bgSource.Pause();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            bgSource.UnPause();
        }
    }
}

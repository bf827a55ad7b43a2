/*
 * Plays sound effects from Resources clips and streams music from a URL, through two AudioSources
 * on one object that survives scene loads. GetInstance builds a new manager whenever the sound
 * source is gone; a destroyed Unity object compares equal to null. The download runs through
 * CoroutineManager because this class cannot start coroutines itself.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sound effects and the online voice: two audio sources on an object kept across scene loads.
/// </summary>
public class MAudioManager
{
    protected static MAudioManager _instance;
    private AudioSource musicSource;
    private AudioSource soundSource;

    public static MAudioManager GetInstance()
    {
        if (_instance == null || _instance.soundSource == null)
        {
            _instance = new MAudioManager();
            GameObject go = new GameObject("MAudioManager");
            GameObject.DontDestroyOnLoad(go);
            _instance.musicSource = go.AddComponent<AudioSource>();
            _instance.soundSource = go.AddComponent<AudioSource>();
        }
        return _instance;
    }

    /// <summary>
    /// 播放 Resources/Audio/Sound_n
    /// </summary>
    public void PlaySound(int n)
    {
        // Looks up the clip by number each time; a number with no clip is ignored.
        AudioClip clip = Resources.Load<AudioClip>("Audio/Sound_" + n);
        if (clip != null)
        {
            soundSource.PlayOneShot(clip);
        }
    }

    public void PlayNetMp3Music(string url)
    {
        CoroutineManager.DoCoroutine(LoadNetMusic(url));
    }

    IEnumerator LoadNetMusic(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            musicSource.clip = www.GetAudioClip();
            musicSource.Play();
        }
    }

    /// <summary>
    /// 0 静音，1 打开
    /// </summary>
    public void SetVolue(int v)
    {
        // Both sources are set to the same level: 0 mutes everything and 1 is full volume.
        musicSource.volume = v;
        soundSource.volume = v;
    }
}

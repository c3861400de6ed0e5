/*
 * Shared audio player with one source for effects and one for background music, both gated by the
 * Aoundsw switch. It exposes itself through a static field and registers as the scene's ISound
 * implementation.
 */
using UnityEngine;

using Assets.scripts.UI.Find;

public class Y_Aoudio : MonoBehaviour ,ISound
{
    #region 音乐和音效
    //播放器
    public AudioSource efxSource;      //音效
    public AudioSource musicSource;    //背景音

    //音效和背景音乐
    public AudioClip[] audioClip;    // 把Audio文件夹下的音效和背景音乐 拖放到这里
    //音调
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;
    #endregion
    #region 声音控制开关

    public bool Aoundsw = true;

    #endregion
    public static Y_Aoudio instance = null;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Registration is skipped when no FindSceneManager instance exists yet.
        if (FindSceneManager.Instance != null)
            FindSceneManager.Instance.ISoundImpl = this;
    }

    /// <summary>
    /// 音乐开关
    /// </summary>
    public void SoundSwitch()
    {
        Aoundsw = !Aoundsw;

        playMusic();
    }

    //播放函数
    //音效函数
    public void PlaySingle(AudioClip clip)
    {
        // The clip is assigned even while muted; only playback is skipped.
        efxSource.clip = clip;
        if (Aoundsw)
        {
            efxSource.Play();
        }

    }




    //背景音乐函数
    public void playMusic()
    {
        if (Aoundsw)
        {
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }

    }

    // 在代码中为AudioSource设置音调并且播放
    //播放音效函数
    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The integer overload picks an index in 0..Length-1, and an empty array gives 0, so the
        // indexing below throws.
        int randomIndex = Random.Range(0, clips.Length);
        // With the default range, pitch varies between 0.95 and 1.05.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        efxSource.pitch = randomPitch;  //设置audioSource的音调
        efxSource.clip = clips[randomIndex];
        if (Aoundsw)
        {
            efxSource.Play();
        }
    }
    //在指定位置播放音效
    public void PlaySingleAtPoint(AudioClip clip, Vector3 pos)
    {
        // Plays through a temporary source and ignores Aoundsw.
        AudioSource.PlayClipAtPoint(clip, pos);
    }


}

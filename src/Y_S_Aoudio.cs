/*
 * Plays sound effects and is registered twice: as the static instance in Awake and as
 * FindSceneManager's ISound in Start. Clips play through efxSource only while Aoundsw is on.
 * RandomizeSfx also randomizes the clip and the pitch.
 */
using UnityEngine;
using Assets.scripts.UI.Find;

public class Y_S_Aoudio : MonoBehaviour, ISound
{

    public AudioSource efxSource; //效果声音的音频源
    public AudioSource musicSource; 
    public AudioClip[] audioClip;

    //播放sound效果时，所使用的pitch（音高）值的范围
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    public bool Aoundsw = true;
    public static Y_S_Aoudio instance = null;
    
    void Awake()
    {
        // Each new instance overwrites this, so the last one to wake is used.
        instance = this;

         
    }
    void Start()
    {
        FindSceneManager.Instance.ISoundImpl = this;
    }

    public void SoundSwitch()
    {
        Aoundsw = !Aoundsw;
    }

    public void PlaySingle(AudioClip clip)
    {
        efxSource.clip = clip;
        // The clip is assigned even when muted, so efxSource.clip always holds the last request.
        if (Aoundsw)
        {
            efxSource.Play();
        }
    }

    //随机从传入的可变参数里挑一个播放。
    //对按钮的Click使用此方法时，播放的按钮点击音效则会有一点随机的感觉
    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The int overload excludes the maximum, so the index runs from 0 to Length minus 1; an
        // empty array makes clips[0] throw.
        int randomIndex = Random.Range(0, clips.Length);
        // The float overload can return either end of the range.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        //随机化pitch
        efxSource.pitch = randomPitch;
        //随机选取一个clip
        efxSource.clip = clips[randomIndex];
        if (Aoundsw)
        {
            efxSource.Play();
        }
    }

    public void PlaySingleAtPoint(AudioClip clip, Vector3 pos)
    {
        // Ignores Aoundsw and plays on a temporary source at pos.
        AudioSource.PlayClipAtPoint(clip, pos);
    }

}

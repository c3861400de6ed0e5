/*
 * Counts down each frame and plays the object's AudioSource at zero, then restarts the count at a
 * random span between minSoundTime and maxSoundTime; ResetSheep brings the count back to 8
 * seconds.
 */
using UnityEngine;

/// <summary>
/// 羊的状态: 变出来后隔一段随机时间叫一声
/// </summary>
public class AnimalStatus : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so ResetSheep restarts the last awakened one.
    /// </summary>
    public static AnimalStatus instance { get; private set; }

    const float firstSoundTime = 8f;
    /// <summary>
    /// 距离下次叫的秒数; 叫过后在minSoundTime到maxSoundTime之间随机
    /// </summary>
    public float randomSoundTime = firstSoundTime;
    public float minSoundTime = 4f;
    public float maxSoundTime = 8f;
    AudioSource sheepSound;

    void Awake()
    {
        instance = this;
        sheepSound = GetComponent<AudioSource>();
    }

    void Update()
    {
        randomSoundTime -= Time.deltaTime;
        if (randomSoundTime <= 0)
        {
            //静音时声音组件被禁用
            if (sheepSound.enabled) sheepSound.Play();
            randomSoundTime = Random.Range(minSoundTime, maxSoundTime);
        }
    }

    /// <summary>
    /// 羊刚变出来: 重新开始计时
    /// </summary>
    public static void ResetSheep()
    {
        instance.randomSoundTime = firstSoundTime;
    }
}

/*
 * Watches the legacy Animation and, in the first frame after a playing clip stops, sets
 * NextStepFinish on LongXiaStateManage once.
 */
using UnityEngine;

/// <summary>
/// 小龙虾的动画: 小龙虾飞出被砍的动画播完后, 故事进入下一步(SmallLobsterShowFLy等外部设置NextStepFinish)
/// </summary>
public class LobsterAnimLittle : MonoBehaviour
{
    Animation anim;
    bool isPlayed = false; //动画已开始播放

    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    void Update()
    {
        if (anim.isPlaying)
        {
            isPlayed = true;
        }
        else if (isPlayed)
        {
            // Clearing the flag means one playback gives one signal, and a later replay can signal
            // again.
            isPlayed = false;
            LongXiaStateManage.instance.NextStepFinish = true;
        }
    }
}

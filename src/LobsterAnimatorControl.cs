/*
 * Other code assigns the actions, and the Animator's animation events fire them by method name;
 * each Run method skips an action that is null. The talk event sets NextStepFinish even when no
 * talk action is set. StateChangeThree resets the Animator and drops all four actions, so they
 * must be assigned again before a replay.
 */
using System;
using UnityEngine;

/// <summary>
/// 大龙虾的动画控制: 挂在大龙虾上, 它的Animator的动画事件按名字调用下面的Run方法,
/// 执行LongXiaStateManage设置的动作
/// </summary>
public class LobsterAnimatorControl : MonoBehaviour
{
    public static LobsterAnimatorControl instance { get; private set; }

    public Action waterAction;  //出水
    public Action animAction;   //闸门和水消失, 出现站台
    public Action talkAction;   //龙虾说话
    public Action boomAction;   //龙虾爆炸

    Animator lobsterAnim;

    void Awake()
    {
        instance = this;
        lobsterAnim = GetComponent<Animator>();
    }

    //动画事件: 出水
    public void RunWaterAction()
    {
        if (waterAction != null) waterAction();
    }

    //动画事件: 闸门和水消失
    public void RunAnimAction()
    {
        if (animAction != null) animAction();
    }

    //动画事件: 龙虾说话; 说完故事进入爆炸一步(BigLobsterShowTalk等外部设置NextStepFinish)
    public void RunTalkAction()
    {
        if (talkAction != null) talkAction();
        LongXiaStateManage.instance.NextStepFinish = true;
    }

    //动画事件: 龙虾爆炸
    public void RunBoomAction()
    {
        if (boomAction != null) boomAction();
    }

    /// <summary>
    /// 大龙虾的Animator回到初始状态, 动作清空, 以便重播
    /// </summary>
    public void StateChangeThree()
    {
        lobsterAnim.SetBool("Trigger0", false);
        // Rebind puts the Animator back to its starting state, so the next run plays from the
        // beginning rather than from where it stopped.
        lobsterAnim.Rebind();
        waterAction = null;
        animAction = null;
        talkAction = null;
        boomAction = null;
    }
}

/*
 * Starts the next level from the win screen: NextLevel edits the Run panel's BBUIRun state
 * directly, resetting the timer and score, then shows "Choose" and hides "Win".
 */
using UnityEngine;

public class BBUIWin : BBUIBase {
    private UIButton next; // 下一关按钮
    private void Awake() {
        Init();
    }

    private void Start() {
        next = transform.Find("NextLevel_btn").GetComponent<UIButton>();
        next.onClick.Add(new EventDelegate(NextLevel));
    }
    /// <summary>
    /// 下一关
    /// </summary>
    public void NextLevel() {
        // Throws KeyNotFoundException if no "Run" panel is in panelDic.
        BBUIRun uiRun = BBUIManage.Self.panelDic["Run"].GetComponent<BBUIRun>();

        uiRun.level++; // 关卡数+1

        uiRun.time1.spriteName = "pic_num6";
        uiRun.time2.spriteName = "pic_num0";

        uiRun.score1.spriteName = "pic2_num0";
        uiRun.score2.spriteName = "pic2_num0";

        uiRun.num1 = 6;
        uiRun.num2 = 0;
        uiRun.num3 = 0;
        uiRun.num4 = 0;

        // Time measurement restarts from now.
        uiRun.curTime = Time.time;

        uiRun.prograss.topAnchor.absolute = -550;

        // For example, winLine 10, level 2 and winRate 5 give a target of "20".
        uiRun.endScore.text = (uiRun.winLine + uiRun.level * uiRun.winRate).ToString();

        // For example, a moveSpeed of 20 sets the slider to 0.5.
        uiRun.strength.value = GameObject.Find("BasketBallController").GetComponent<BasketBallController>().moveSpeed / 40f;
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (var item in balls) { 
            // Destroy takes effect at the end of the frame, so the balls still exist until then.
            Destroy(item.gameObject);
        }

        BBUIManage.Self.showPanel("Choose");
        BBUIManage.Self.hidePanel("Win");

    }

}

/*
 * Match HUD with a 60-second countdown, a two-digit score, a progress bar, a strength slider and a
 * pause button. Reaching the score target shows Win and reaching zero on the timer shows Lose;
 * both set Time.timeScale to 0 and swap panels through BBUIManage.
 */
using UnityEngine;

public class BBUIRun : BBUIBase
{
    private UIButton stopBtn;
    public UISlider strength;
    public UILabel endScore;
    public UISprite time1;
    public UISprite time2;

    public UISprite score1;
    public UISprite score2;

    public UISprite prograss;

    public float curTime;
    /// <summary>
    /// num1 and num2 are the tens and units of the seconds left; num3 and num4 are the tens and
    /// units of the score.
    /// </summary>
    public int num1;
    public int num2;
    public int num3;
    public int num4;

    public int level;//当前的级别
    public int winLine = 20;//需要得分
    public int winRate = 20;

    void Awake()
    {
        Init();
    }

    void Start()
    {

        stopBtn = transform.Find("Main/Stop_btn").GetComponent<UIButton>();
        stopBtn.onClick.Add(new EventDelegate(StopGame));

        strength = transform.Find("Main/Strength").GetComponent<UISlider>();



        endScore = transform.Find("Main/EndScore").GetComponent<UILabel>();
        time1 = transform.Find("Main/time1").GetComponent<UISprite>();
        time2 = transform.Find("Main/time2").GetComponent<UISprite>();

        score1 = transform.Find("Main/Score1").GetComponent<UISprite>();
        score2 = transform.Find("Main/Score2").GetComponent<UISprite>();
        prograss = transform.Find("Main/prograss").GetComponent<UISprite>();

        time1.spriteName = "pic_num6";
        time2.spriteName = "pic_num0";
        num1 = 6;
        num2 = 0;

        curTime = Time.time;

        strength.onChange.Add(new EventDelegate(() =>
        {
            // The slider is kept within 0.1 to 0.9, so moveSpeed stays between 4 and 36.
            if (strength.value < 0.1)
            {
                strength.value = 0.1f;
            }
            if (strength.value > 0.9)
            {
                strength.value = 0.9f;
            }
            GameObject.Find("BasketBallController").GetComponent<BasketBallController>().moveSpeed = strength.value * 40;
        }));


    }

    void Update()
    {
        UpdateTime();
    }

    void StopGame()
    {
        Time.timeScale = 0;
        BBUIManage.Self.showPanel("Stop");
        BBUIManage.Self.hidePanel("Run");
    }

    void UpdateTime()
    {
        // Ticks once Time.time has moved a second, and pausing freezes it. The digits are shown
        // before num2 drops, so 6,0 shows 60 and rolls to 5,9. Showing 00 leaves num2 at -1 with
        // num1 0, which ends the game as a loss.
        if (Time.time - curTime >= 1.0f)
        {
            time1.spriteName = "pic_num" + num1;
            time2.spriteName = "pic_num" + num2;
            num2--;

            if (num1 == 0 && num2 == -1)
            {
                Time.timeScale = 0;
                BBUIManage.Self.showPanel("Lose");
                BBUIManage.Self.hidePanel("Run");
            }

            if (num2 == -1)
            {
                num1--;
                num2 = 9;
            }
            curTime = Time.time;
        }
    }

    public void AddScore(int score)
    {
        num4 += score;
        // Carries into the tens once: a score of 18 plus 3 gives num4 11, so num3 becomes 2 and
        // num4 becomes 1.
        if (num4 >= 10)
        {
            num3++;
            num4 -= 10;
        }
        score1.spriteName = "pic2_num" + num3;
        score2.spriteName = "pic2_num" + num4;

        int curScore = num3 * 10 + num4;

        // With winLine and winRate both 20, level 0 needs 20 points and level 1 needs 40.
        int count = winLine + level * winRate;//需要的分数
        if (curScore >= count)
        {
            Time.timeScale = 0;
            BBUIManage.Self.showPanel("Win");
            BBUIManage.Self.hidePanel("Run");
            return;
        }

        // Integer arithmetic: a 3-point score with count 40 grows the bar by 550*3/40 = 41.
        prograss.topAnchor.absolute += 550 * score / count;//550是满时的长度

    }

}

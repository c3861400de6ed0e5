/*
 * Runs the HUD of a timed score round. Each frame it copies goldPaly's score and life into labels
 * and plays paused DOTween slides for score bands, while a repeating CountDown ticks the round
 * clock. The round ends in one of three ways: the top score band, the clock or life reaching zero,
 * or the play_stop button. The score path and gameOver share the isOver flag, so only the first of
 * them runs; each ending freezes Time.timeScale and shows the mask and continue button. Init wires
 * the buttons from Awake, before Start looks up the same children by name.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class runPlan : GoldUibase
{

    /// <summary>
    /// Child objects looked up by name in Start; every end-of-round path shows the mask and
    /// continue button, and Btn_onclickPlay toggles the other three.
    /// </summary>
    private Transform btnContuin;
    private Transform btnMask;
    private Transform btnoteConut;
    private Transform btnote;
    private Transform btplay_stop;
    long nowTime;
    /// <summary>
    /// Seconds left on the round clock; CountDown decrements it before showing it, so the first
    /// tick shows 59.
    /// </summary>
    private long fixedTime = 60;
    private int startCont = 1;

	/// <summary>
	/// While true, Update feeds timeCount into TimeCountStart, which sets this back to false and
	/// clears timeCount once three seconds have passed.
	/// </summary>
	public bool isStart = false;
	public float timeCount = 0;
    public float totalSeconds = 4;

    private void Awake()
    {
        Init();
    }
    private int leaveSeconds;
    /// <summary>
    /// onetime gathers scaled frame time for the beep in Update, and count caps those beeps at two;
    /// TimeOnce also resets onetime.
    /// </summary>
    private float onetime = 0;
    private int count = 0;

    private bool isPlay = true;
    /// <summary>
    /// Set by whichever ending comes first, case 10 of AddScore or gameOver, and then makes the
    /// other one do nothing.
    /// </summary>
    private bool isOver = false;

    // Use this for initialization
    void Start()
    {
        btnContuin = transform.Find("contuin");
        btnMask = transform.Find("mask");
        btnoteConut = transform.Find("noteConut");
        btnote = transform.Find("note");
        btplay_stop = transform.Find("play_stop");

        // Each score band gets one slide tween to local Y -536 over 0.2 s, built paused with
        // auto-kill off so AddScore can play it forward and backwards many times; DOPlayForward on
        // the transform reaches these tweens through their target.
        UIManager.Self.Dic_ShowState[0].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[1].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[2].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[3].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[4].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[5].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[6].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        UIManager.Self.Dic_ShowState[7].trans.DOLocalMoveY(-536, 0.2f).SetAutoKill(false).Pause();
        // Band 8 slides further, to -736 with an elastic ease, and only DelayGameOver plays it.
        UIManager.Self.Dic_ShowState[8].trans.DOLocalMoveY(-736, 0.2f).SetEase(Ease.InOutElastic).SetAutoKill(false).Pause();

        // First tick after 3 s, then one every second; with fixedTime at 60 the clock reaches zero
        // on the 60th tick, about 63 s in.
        InvokeRepeating("CountDown", 3f, 1f);//每一秒执行一次CountDown方法

        // Found here, after Init has already run in Awake; LifeScore reads it from the first
        // Update on.
        m_life = transform.Find("GameCount/LifeConut").GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Score and life are read again from goldPaly every frame, so either can end the round
        // from here.
        AddScore();
        LifeScore();
        if (isStart)
        {
            timeCount += Time.deltaTime;
            TimeCountStart(timeCount);
        }

        // Time.deltaTime is scaled, so this stays idle while time is frozen; with count capped,
        // the beep plays at most twice, about 1 s and 2 s after onetime starts counting.
        if (onetime >= 1)
        {
            onetime = 0;
            if (count < 1)
            {
                Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[4]);
                count++;
            }
            else if (count < 2)
            {
                Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[4]);
                count++;
            }
        }
        onetime += Time.deltaTime;
    }

    /// <summary>
    /// 倒数有关时间函数
    /// </summary>
    /// <param name="time"></param>
    public void TimeCountStart(float time)
    {
        // Maps elapsed seconds to the 3-2-1 sprite, so time 1.4 shows pic_2; past 3 s it stops the
        // count, plays clip 7 and swaps the countdown for the start image.
        if (time < 1)
        {
            isPlay = true;
            transform.Find("countDown").gameObject.GetComponent<UISprite>().spriteName = "pic_" + 3;
        }
        else if (time > 1 && time < 2)
        {
            isPlay = true;
            transform.Find("countDown").gameObject.GetComponent<UISprite>().spriteName = "pic_" + 2;
        }
        else if (time > 2 && time < 3)
        {
            isPlay = true;
            transform.Find("countDown").gameObject.GetComponent<UISprite>().spriteName = "pic_" + 1;
        }
        else if (time > 3)
        {
            isStart = false;
            timeCount = 0;
            Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[7]);
            StartCoroutine(DelayStart());
        }
    }

    public void TimeOnce()
    {
        if (onetime >= 0)
        {
            onetime = 0;
            if (isPlay)
            {
                Debug.LogError("播放一次");
                isPlay = false;
            }
        }
        onetime += Time.deltaTime;
        Debug.LogError("onetime" + onetime);
    }

    //延时开始
    public IEnumerator DelayStart()
    {
        // The countdown sprite stays hidden after this, and start shows for one second of scaled
        // time.
        transform.Find("start").gameObject.SetActive(true);
        transform.Find("countDown").gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        transform.Find("start").gameObject.SetActive(false);
    }

    /// <summary>
    /// 数字倒计时
    /// </summary>
    public void CountDown()
    {
        // fixedTime keeps falling below zero on later ticks; gameOver ends the game only once.
        fixedTime--;
        // Zero and below show as 0, so the label never goes negative.
        if (fixedTime > 0)
        {
            transform.Find("GameCount/TimeCounter").GetComponent<UILabel>().text = (fixedTime).ToString();
        }
        else
        {
            transform.Find("GameCount/TimeCounter").GetComponent<UILabel>().text = 0.ToString();
            gameOver();
        }
    }

    /// <summary>
    /// 增加分数显示进度
    /// </summary>
    public void AddScore()
    {
        transform.Find("GameCount/counter").GetComponent<UILabel>().text = goldPaly.Instance.m_count.ToString();
        // Each band of ten points picks the tweens: a score of 37 gives 3, so bands 0 and 1 play
        // backwards and band 2 plays forward. A value with no case, such as 4 or 7, touches no
        // tween, and the earlier band stays as it was.
        int conut = (int)goldPaly.Instance.m_count / 10;
        switch (conut)
        {
            case 1:
                UIManager.Self.Dic_ShowState[0].trans.DOPlayForward();
                break;
            case 2:
                UIManager.Self.Dic_ShowState[0].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[1].trans.DOPlayForward();
                break;
            case 3:
                UIManager.Self.Dic_ShowState[0].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[1].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[2].trans.DOPlayForward();
                break;
            case 5:
                UIManager.Self.Dic_ShowState[1].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[2].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[3].trans.DOPlayForward();
                break;
            case 6:
                UIManager.Self.Dic_ShowState[2].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[3].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[4].trans.DOPlayForward();
                break;
            case 8:
                UIManager.Self.Dic_ShowState[3].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[4].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[5].trans.DOPlayForward();
                break;
            case 9:
                UIManager.Self.Dic_ShowState[4].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[5].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[6].trans.DOPlayForward();
                break;
            // A score of 100 or more pauses play and shows the mask and continue button once; the
            // game stays paused until the scene is reloaded.
            case 10:
                // This case is reached every frame while the score is in this band, so isOver
                // limits the pause, sound and buttons to a single run; it also makes later
                // gameOver calls return early.
                if (isOver)
                {
                    break;
                }
                isOver = true;
                UIManager.Self.Dic_ShowState[6].trans.DOPlayBackwards();
                UIManager.Self.Dic_ShowState[7].trans.DOPlayForward();
                Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[6]);
                // Freezing timeScale also stops the scaled-time beep in Update; only
                // Btn_onclickPlay sets it back to 1.
                Time.timeScale = 0;
                btnMask.gameObject.SetActive(true);
                btnContuin.gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// 延时结束
    /// </summary>
    public void endGameOver()
    {
        // Called by the play_stop button; it does not set isOver, so gameOver can still run
        // afterwards.
        StartCoroutine(DelayEndGameOver());
    }


    public IEnumerator DelayEndGameOver()
    {
        // WaitForSeconds counts scaled time, so this wait only passes while Time.timeScale is
        // above zero.
        yield return new WaitForSeconds(0.3f);
        Time.timeScale = 0;
        btnMask.gameObject.SetActive(true);
        btnContuin.gameObject.SetActive(true);
    }

    public void gameOver()
    {
        // Runs once: LifeScore and CountDown keep calling it after the game has ended.
        if (isOver)
        {
            return;
        }
        isOver = true;
        Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[0]);
        StartCoroutine(DelayGameOver());
    }

    public IEnumerator DelayGameOver()
    {
        // Plays band 8's elastic tween, then waits a second so the 0.2 s slide can finish before
        // time is frozen.
        UIManager.Self.Dic_ShowState[8].trans.DOPlayForward();
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0;
        btnMask.gameObject.SetActive(true);
        btnContuin.gameObject.SetActive(true);
    }


    //生命值显示进度
    //生命显示
    UILabel m_life;
    public void LifeScore()
    {
        // Lives 1 to 9 are shown; 10 or more leaves the label unchanged; zero or less shows 0 and
        // ends the round.
        if (goldPaly.Instance.m_life < 10 && goldPaly.Instance.m_life > 0)
        {
            m_life.text = goldPaly.Instance.m_life.ToString();
        }
        else if (goldPaly.Instance.m_life <= 0)
        {
            m_life.text = 0.ToString();
            gameOver();
        }
    }

    private void Btn_onclickPlay_Stop(GameObject go)
    {
        Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[2]);
        endGameOver();
    }

    private void Btn_onclick_contuin(GameObject go)
    {
        //继续游戏
        Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[2]);
        // Continuing loads the FindGold scene again rather than resuming this round.
        SceneManager.LoadScene("FindGold");
    }

    private void Btn_onclickPlay(GameObject go)
    {
        Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[2]);
        // Lifts the freeze that startPlan's Start and the end-of-round paths set, then swaps the
        // note objects for the play_stop button.
        Time.timeScale = 1;

        btplay_stop.gameObject.SetActive(true);
        btnoteConut.gameObject.SetActive(false);
        btnote.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs from Awake and relies on base.Init to set _Trans; every named child must exist, because
    /// Find returns null for a missing child and reading gameObject on it would throw.
    /// </summary>
    public override void Init()
    {
        base.Init();
        UIEventListener.Get(_Trans.Find("play_stop").gameObject).onClick = Btn_onclickPlay_Stop;
        UIEventListener.Get(_Trans.Find("contuin").gameObject).onClick = Btn_onclick_contuin;
        UIEventListener.Get(_Trans.Find("noteConut").gameObject).onClick = Btn_onclickPlay;
        UIEventListener.Get(_Trans.Find("refresh").gameObject).onClick = Btn_onclickRefresh;
    }

    /// <summary>
    /// treeDM.Refresh reaches this method, which reloads the same scene as the continue button.
    /// </summary>
    public override void refresh()
    {
        SceneManager.LoadScene("FindGold");
    }

    private void Btn_onclickRefresh(GameObject go)
    {
        // The refresh button toggles sound; restarting goes through refresh instead.
        Y_Aoudio.instance.SoundSwitch();
    }

    private void CountTime()
    {
    }

    private void CountSent()
    {
    }
}

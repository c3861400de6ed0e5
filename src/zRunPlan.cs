/*
 * Drives the play screen. Clicking the intro unfreezes time and shows the easy board with a 3-2-1
 * countdown, after which the mask lifts, while a 120-second timer ticks down and ends the game at
 * zero. Every frame it refreshes the score label and polls zUIManager for a solved board. Solving
 * the easy board plays a tween, a tip, the bonus score and a movie; solving the hard board plays a
 * tween and shows the return panel. Choosing the challenge reshuffles and shows the hard board,
 * and either return button reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 游戏进行界面
/// </summary>
public class zRunPlan : cymeNixUIbase
{
    public float totalSecond = 4f;
	Transform btNoteConut;
	//介绍按钮
	Transform btNote;
    //开始
    Transform btPlayGame;
    Transform btPlayGameEasy;
	Transform btStart;

    //计时器 时间
    Transform lbTimecounter;
    Transform lbCounter;
    //UI遮罩
    Transform mbMask;

    GameObject ICamera;
    UICamera cRaycast;
    public  bool isStart = false;
	public float timeCount = 0;
    /// <summary>
    /// Seconds left, decremented by CountDown; each remaining second is worth 10 points in the
    /// final score shown by PlayVideo.
    /// </summary>
    long fixedTime =120;
    //游戏结束得分
    Transform pGameOver;
	Transform pGameRetrun;
	Transform pGameTips;
    Transform cCount;
    Transform cCounter;
    /// <summary>
    /// Only passed into the board checks, which return it unchanged when a board has no pieces.
    /// </summary>
    bool will=false;
    bool isWin=false;
    bool isWinHard=false;
    /// <summary>
    /// Set false after the first easy solve and never set back, so the easy win fires at most once
    /// per scene load.
    /// </summary>
    bool isChange=true;
	void Awake()
	{
		Init();
	}

	void Start ()
	{
		ICamera = GameObject.Find ("cymenixoUICamera");
		cRaycast = ICamera.GetComponent<UICamera> ();


		btNoteConut =transform.Find("noteConut");
		Debug.LogError (btNoteConut.transform.name);

		btNote=transform.Find("note");
		btPlayGame = transform.Find("PlayGame");
        btPlayGameEasy = transform.Find("PlayGameEasy");

        btStart = transform.Find ("countDown");
		lbTimecounter = transform.Find ("GameCount/TimeCounter");
		lbCounter=transform.Find ("GameCount/counter");
        
        
        // Invoked calls run on scaled time, so CountDown first fires after 4 scaled seconds, then
        // every second, and pauses while timeScale is 0.
        InvokeRepeating("CountDown", 4f, 1f);
		mbMask = transform.Find ("maskBG");
		pGameOver = transform.Find ("GameOver");
		pGameRetrun=transform.Find("GameRetrun");
		cCounter = transform.Find ("GameCount/counter");
		cCount=transform.Find("GameRetrun/Gcounter");
        pGameTips = transform.Find("GameTips");
    }
    void Update()
    {
		if (isStart) 
		{
			// Time.deltaTime is 0 while timeScale is 0, so the countdown waits until
			// Btn_onclickPlay restores time.
			timeCount += Time.deltaTime;
			TimeCountStart (timeCount);
        }
       AddScore();
        // Once time runs out this runs every frame, re-applying the same pause and panel.
        if (fixedTime <= 0) 
		{
			GameOver ();
		}
        // The easy win needs the easy board solved, the score changed from its starting 2000, and
        // isChange still true.
        if (zUIManager.Self.ContrastPostionEasy(will)&&zUIManager.Self.count!=2000&&isChange)
        {
            if (isWin==false)
            {
                GameWill();
                isWin=true;
            }            
            isChange=false;
            Debug.Log("1111111111111111");
        }
		Debug.LogError (zUIManager.Self.ContrastPostion (will));
		// isWinHard lets GameWillHard run once each time the hard board is solved.
		if (zUIManager.Self.ContrastPostion (will)&&!isWinHard) 
		{
            Debug.Log("2222222222222222");
            GameWillHard();
            isWinHard=true;
        }
    }
	void OnMouseDown()
    {
    }
    /// <summary>
    /// 分数增加
    /// </summary>
    public void AddScore ()
    {
        cCounter.GetComponent<UILabel>().text = "" + zUIManager.Self.count;
    }
    public void GameOver ()
    {
        Time.timeScale = 0;
        pGameOver.gameObject.SetActive (true);
    }

    public void GameWill()
    {
        Time.timeScale=0;       
        GameObject.Find("PlayGameEasy").GetComponent<TweenPosition>().Play(); 
        GameObject.Find("PlayGameEasy").GetComponent<TweenScale>().Play();
        // The finish callback restores time, so the timer and its bonus seconds stay paused only
        // for the length of the tween.
        GameObject.Find("PlayGameEasy").GetComponent<TweenScale>().AddOnFinished(delegate ()
        {
            pGameTips.gameObject.SetActive(true);
            Time.timeScale = 1;
            StartCoroutine(PlayVideo());
        });
    }
    public void GameWillHard()
    {
        Time.timeScale = 0;        
        GameObject.Find("PlayGame").GetComponent<TweenPosition>().Play();
        GameObject.Find("PlayGame").GetComponent<TweenScale>().Play();
        Debug.Log("3333333333333333");
        // Unlike the easy win, no movie plays; the return panel offers the challenge or a reload.
        GameObject.Find("PlayGame").GetComponent<TweenScale>().AddOnFinished(delegate ()
        {
            Time.timeScale = 1;
            pGameRetrun.gameObject.SetActive(true);
        });
    }
    public void CountDown()
    {
        // Example: after 119 ticks the label shows "1"; the next tick makes fixedTime 0, the label
        // is pinned at "0", and Update calls GameOver.
        fixedTime--;
        if (fixedTime > 0)
        {
            lbTimecounter.GetComponent<UILabel>().text = "" + fixedTime;
        }
        else
        {
            lbTimecounter.GetComponent<UILabel>().text = "0";
        }
    }

    public void TimeCountStart(float time)
	{
		// Under 1 second shows "pic_3", 1 to 2 shows "pic_2", 2 to 3 shows "pic_1", and over 3
		// ends the countdown. A time of exactly 1, 2 or 3 matches no branch, leaving the sprite
		// unchanged for that frame.
		if (time < 1)
		{
			btStart.gameObject.GetComponent<UISprite>().spriteName = "pic_"+3;
		}
		else if (time > 1f && time < 2f)
		{
			btStart.gameObject.GetComponent<UISprite>().spriteName = "pic_"+2;
		}
		else if (time > 2f && time < 3f)
		{
			btStart.gameObject.GetComponent<UISprite>().spriteName = "pic_"+1;
		}
		else if (time > 3)
		{
			// Clearing isStart stops Update from calling this again, so DelayStart starts only
			// once per countdown.
			isStart = false;
			timeCount = 0;
			StartCoroutine (DelayStart ());
		}
	}
    /// <summary>
    /// 点击开始游戏
    /// </summary>
    /// <returns></returns>
	public IEnumerator DelayStart()
	{
		// "start" shows for one scaled second before the mask is hidden and the raycast range
		// returns to 10.
		transform.Find ("start").gameObject.SetActive (true);
		transform.Find ("countDown").gameObject.SetActive (false);
		yield return new WaitForSeconds (1);
		transform.Find ("start").gameObject.SetActive (false);
		mbMask.gameObject.SetActive (false);
		cRaycast.rangeDistance = 10;
	}
    #region 
    /// <summary>
    /// 点击播放按钮介绍容器回去
    /// </summary>
    /// <param name="go"></param>
    void Btn_onclickPlay(GameObject go)
    {
        Time.timeScale = 1;
        btNoteConut.gameObject.SetActive(false);
        btNote.gameObject.SetActive(false);
        mbMask.gameObject.SetActive(true);
        // The range stays 9 while the mask is up; DelayStart sets it back to 10 once the mask
        // lifts.
        cRaycast.rangeDistance = 9;
        btPlayGameEasy.gameObject.SetActive(true);
        btStart.gameObject.SetActive(true);
        // The easy board's Animator is enabled and its "Play" state started 2 seconds later.
        Invoke("PlayAnimator", 2f);
    }
    /// <summary>
    /// 木梯
    /// </summary>
    void PlayAnimator()
    {
        GameObject.Find("PlayGameEasy").GetComponent<Animator>().enabled = true;
        GameObject.Find("PlayGameEasy").GetComponent<Animator>().Play("Play");
    }
    /// <summary>
    /// 点击游戏结束结尾
    /// </summary>
    /// <param name="go"></param>
    void Btn_onclickGOreturn(GameObject go)
    {
        // Reloading the current scene rebuilds every object, resetting fixedTime, the win flags
        // and the score label.
        Application.LoadLevel(Application.loadedLevelName);
    }
    void Btn_onclickGreturn(GameObject go)
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
    /// <summary>
    /// 点击继续玩按钮
    /// </summary>
    /// <param name="go"></param>
    void Btn_onclickChallenge(GameObject go)
    {
        Time.timeScale = 1;
        // Clearing both flags lets a later solve trigger its win handler again; isChange is left
        // false, so the easy win stays spent.
        isWin = false;
        isWinHard = false;
        // Only the 20 hard pieces are reshuffled before the hard board is shown.
        zUIManager.Self.InitPT();
        btPlayGameEasy.gameObject.SetActive(false);
        pGameRetrun.gameObject.SetActive(false);
        btPlayGame.gameObject.SetActive(true);
    }
    #endregion



    public override void Init()
    {
        base.Init();
        // Init runs from Awake, so the buttons are wired before Start looks up the other children.
        UIEventListener.Get(transform.Find("noteConut").gameObject).onClick = Btn_onclickPlay;
        UIEventListener.Get(transform.Find("GameRetrun/ChallengeLB").gameObject).onClick = Btn_onclickChallenge;
        UIEventListener.Get(transform.Find("GameOver/GOreturn").gameObject).onClick = Btn_onclickGOreturn;
        UIEventListener.Get(transform.Find("GameRetrun/Greturn").gameObject).onClick = Btn_onclickGreturn;
    }
    IEnumerator PlayVideo()
    {
        yield return new WaitForSeconds(2);
        pGameTips.gameObject.SetActive(false);
        pGameRetrun.gameObject.SetActive(true);
        // Example: a count of 1500 with 40 seconds left shows 1900.
        cCount.GetComponent<UILabel>().text = "" + (zUIManager.Self.count + (fixedTime * 10));
        Handheld.PlayFullScreenMovie("EVLENOR.mp4",Color.black,FullScreenMovieControlMode.Minimal);
    }
}

/*
 * Central controller for the sliding menus. Awake publishes the instance through Self. Start
 * builds panelDic, which maps names to the eight panels. Start also gives each panel, and the save
 * button, one paused tween that is kept after completion. MovPlan and similar methods play those
 * tweens forward to slide a panel in and backwards to slide it out. The class registers itself
 * with FindSceneManager as IRefresh, and Refresh resets the 3D target and every menu. panelDic
 * stays null until Start runs, so panel calls made earlier throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.scripts.UI.Find;

public class UISmartManager :MonoBehaviour,IRefresh
{

    private static UISmartManager self;

    /// <summary>
    /// The keys are the names used by MovPlan, BMovPlan, showPanel and hidePanel. An unknown key
    /// throws in MovPlan and BMovPlan but is only logged in showPanel and hidePanel.
    /// </summary>
    public Dictionary<string, GoldSmartUibase> panelDic = null;

    public Transform SaveButen;

    /// <summary>
    /// Set to 1 by MovPlan and to 2 by BMovPlan, recording the direction of the last panel move.
    /// </summary>
    public int zMovPlan;

    private int Count;

    public UIGrid grid;

    public static UISmartManager Self
    {
         get { return self; }
    }


    #region Mono
    private   void Awake()
    {
        // Self is set in Awake, so panel scripts can use it in their Start. panelDic, however,
        // only exists after this object's Start.
        self = this;

    }

    // Use this for initialization
    void Start()
    {
        SaveButen = transform.Find("SecendScrollView/SaveButen");
        // SetAutoKill(false) keeps the tween alive after it finishes so it can be replayed in
        // either direction. Pause stops it from playing when it is created. The tween moves the
        // save button to local y 80.
        SaveButen.DOLocalMoveY(80, 0.2f).SetAutoKill(false).Pause();
        panelDic = new Dictionary<string, GoldSmartUibase>();
        //界面
        panelDic.Add("FirstScrollView", transform.Find("FirstScrollView").GetComponent<GoldSmartUibase>());
        // The key is spelled "Second", but the child object is "SecendScrollView".
        panelDic.Add("SecondScrollView", transform.Find("SecendScrollView").GetComponent<GoldSmartUibase>());
        panelDic.Add("SecondTwoScrollView", transform.Find("SecendTwoScrollView").GetComponent<GoldSmartUibase>());
        panelDic.Add("ThirdScrollView", transform.Find("ThirdScrollView").GetComponent<GoldSmartUibase>());
        panelDic.Add("FourthScrollView", transform.Find("FourthScrollView").GetComponent<GoldSmartUibase>());     
        panelDic.Add("FifthScrollView", transform.Find("FifthScrollView").GetComponent<GoldSmartUibase>());
        panelDic.Add("SixthScrollView", transform.Find("SixthScrollView").GetComponent<GoldSmartUibase>());
        panelDic.Add("SeventhScrollView", transform.Find("SeventhScrollView").GetComponent<GoldSmartUibase>());
        //界面动画
        panelDic["FirstScrollView"]._Trans.DOLocalMoveX(176, 0.2f).SetAutoKill(false).Pause();
        panelDic["SecondScrollView"]._Trans.DOLocalMoveY(184, 0.2f).SetAutoKill(false).Pause();
        panelDic["SecondTwoScrollView"]._Trans.DOLocalMoveY(184, 0.2f).SetAutoKill(false).Pause();
        panelDic["ThirdScrollView"]._Trans.DOLocalMoveX(217, 0.2f).SetAutoKill(false).Pause();
        panelDic["FourthScrollView"]._Trans.DOLocalMoveX(217, 0.2f).SetAutoKill(false).Pause();
        panelDic["FifthScrollView"]._Trans.DOLocalMoveX(217, 0.2f).SetAutoKill(false).Pause();
        panelDic["SixthScrollView"]._Trans.DOLocalMoveX(217, 0.2f).SetAutoKill(false).Pause();
        panelDic["SeventhScrollView"]._Trans.DOLocalMoveX(217, 0.2f).SetAutoKill(false).Pause();

        TestMain(test);
        // This makes FindSceneManager call Refresh on this object.
        FindSceneManager.Instance.IRefreshImpl = this;
    }
    private void TestMain(Action<int> tt)
    {
        tt(0);
    }

    void test(int x)
    {
        
    }
    /// <summary>
    /// 刷新并初始化枢纽
    /// </summary>
    public void lnitMenu()
    {
        // Slides every panel out, shows the first menu's show button again, and resets the car to
        // default body colours 3 and 4 with wheel 3.
        BMovPlan("FirstScrollView");
        panelDic["FirstScrollView"]._Trans.Find("ButtenContShow").gameObject.SetActive(true);

        BMovPlan("ThirdScrollView");
        BMovPlan("FourthScrollView");
        BMovPlan("FifthScrollView");

        BMovPlan("SixthScrollView");
        BMovPlan("SeventhScrollView");
        BMovSecondPlan();
        BMovSecondTwoPlan();
        ThreeDManager.Self.linitalize();
        ThreeDManager.Self.Chang_body_Color(0, 3);
        ThreeDManager.Self.Chang_body_Color(1, 4);
        ThreeDManager.Self.Dic_ShowCarWhell[3].obj.SetActive(true);
    }






    public void MovPlan(string pName)
    {
        // DOPlayForward plays every tween whose target is this transform, here the single move
        // created in Start.
        panelDic[pName]._Trans.DOPlayForward();
        zMovPlan = 1;
    }

    public void BMovPlan(string pName)
    {
        panelDic[pName]._Trans.DOPlayBackwards();
        zMovPlan = 2;
    }

    public void MovSecondPlan()
    {
        panelDic["SecondScrollView"]._Trans.DOPlayForward();
    }
    public void BMovSecondPlan()
    {
        panelDic["SecondScrollView"]._Trans.DOPlayBackwards();
    }

    public void MovSecondTwoPlan()
    {
        panelDic["SecondTwoScrollView"]._Trans.DOPlayForward();
        // While the wing colour panel is open, SecendScrollView's save button is switched off.
        // BMovSecondTwoPlan switches it back on.
        panelDic["SecondScrollView"]._Trans.Find("SaveButen").gameObject.SetActive(false);
    }
    public void BMovSecondTwoPlan()
    {
        panelDic["SecondTwoScrollView"]._Trans.DOPlayBackwards();
        panelDic["SecondScrollView"]._Trans.Find("SaveButen").gameObject.SetActive(true);
    }

    public void MovSaveButen()
    {
       SaveButen.DOPlayForward();
    }
    public void BMovSaveButen()
    {
      SaveButen.DOPlayBackwards();
    }


    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="_PanelName"></param>
    public void showPanel(string _PanelName)
    {
        GoldSmartUibase panel;
        // TryGetValue avoids an exception for unknown names and logs them instead.
        if (panelDic.TryGetValue(_PanelName, out panel))
        {
            panel.Show();
        }
        else
        {
            Debug.Log("没有这个界面：" + _PanelName);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="_PanelName"></param>
    public void hidePanel(string _PanelName)
    {
        GoldSmartUibase panel;
        if (panelDic.TryGetValue(_PanelName, out panel))
        {
            panel.Hide();
        }
        else
        {
            Debug.Log("没有这个界面：" + _PanelName);
        }
    }



    // Update is called once per frame
    void Update()
    {
    }

    #endregion

    public void Refresh()
    {
        // The coroutine is started first, but the position change it makes waits until the end of
        // the frame.
        StartCoroutine(ResetCenterPosition());
        // Scale is reset at once, while position waits for the end of the frame in
        // ResetCenterPosition; without a target the menus are still reset.
        if (ThreeDManager.Self.targetGo)
        {
            ThreeDManager.Self.targetGo.transform.localScale = Vector3.one;
        }
        lnitMenu();
    }

    /// <summary>
    /// With no target the coroutine ends at once without waiting.
    /// </summary>
    IEnumerator ResetCenterPosition()
    {
        if (ThreeDManager.Self.targetGo)
        {
            yield return new WaitForEndOfFrame();
            // Places the target 10 units from the world origin along the camera's forward
            // direction, not 10 units in front of the camera's position.
            ThreeDManager.Self.targetGo.transform.position = ThreeDManager.Self.raycastCamera.transform.forward * 10;
            ThreeDManager.Self.targetGo.transform.forward = ThreeDManager.Self.raycastCamera.transform.forward;
            // This replaces the rotation set just above and keeps only the camera's yaw, so the
            // object stays level.
            ThreeDManager.Self.targetGo.transform.eulerAngles = new Vector3(0f, ThreeDManager.Self.raycastCamera.transform.eulerAngles.y, 0f);
        }
    }
}

/*
 * Singleton that in Start registers the two panel groups under goldGameUI by name, hides the run
 * panel, and wraps the ten GameState children in _ShowState entries keyed 0 to 9. showPanel and
 * hidePanel look panels up by those names.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

    private static UIManager self;
    

    #region  界面的拥有者
    public Dictionary<string,GoldUibase> panelDic;//界面容器

    public Dictionary<int, _ShowState> Dic_ShowState;
    #endregion
    void Awake()
    {
        // The last instance to wake wins, and Self stays null until one has woken.
        self = this;
    }
    public static UIManager Self
    {
        get { return self; }
    }  
    void Start()
    {
        panelDic = new Dictionary<string, GoldUibase>();
        panelDic.Add("startPlan", this.transform.Find("goldGameUI/uigroup_01").GetComponent<GoldUibase>());
        panelDic.Add("runPlan", this.transform.Find("goldGameUI/uigroup_02").GetComponent<GoldUibase>());
        // Reads the panel's _Obj field directly, so that field must already be set on the
        // component when this Start runs.
        panelDic["runPlan"]._Obj.SetActive(false);

        Dic_ShowState = new Dictionary<int, _ShowState>();
        for (int i = 0; i <10; i++)
        {
            _ShowState state = new _ShowState();
            // Children must be named 0 to 9; a missing one makes Find return null, and init then
            // throws on go.gameObject.
            state.init(this.transform.Find("goldGameUI/uigroup_02/GameState/" + i), i);
            Dic_ShowState.Add(i, state);
        }
    }
    /// <summary>
    /// 调出界面并且执行同步动作：0，传过来一个字符传表示某个界面，执行改界面的Show方法，界面也有自己的动作 
    /// </summary>
    public void showPanel(string _panelName)       
    {
        Debug.Log("已经进入showPanel");
        GoldUibase ui;
        if (panelDic.TryGetValue(_panelName, out ui))       //找到对应的界面并显示
        {
            Debug.Log("----------------------");
            ui.Show();
            // The cast throws unless the found panel is a runPlan, so only names mapped to runPlan
            // components can be shown this way.
            runPlan _panel = (runPlan)ui;
            _panel.isStart = true;
        }
        else
            Debug.Log("没有此页面: " + _panelName);
    }
    /// <summary>
    /// 调出界面并且执行同步动作：1，传过来一个字符传表示某个界面，执行改界面的Hidden方法，界面也有自己的动作 
    /// </summary>
    /// <param name="_panelName"></param>
    public void hidePanel(string _panelName)
    {
        Debug.Log("已经进入hidePanel");
        GoldUibase ui;
        if (panelDic.TryGetValue(_panelName, out ui))       //找到对应的界面并隐藏
        {
            Debug.Log("----------------------");
            ui.Hide();
        }
        else
            Debug.Log("没有此页面: " + _panelName);
    }


    
}

public class _ShowState
{
    public Transform trans;
    public GameObject obj;
    public void init(Transform go,int idx)
    {
        trans = go;
        obj = go.gameObject;
    }
}

/*
 * Registry of the UI panels by name. Start looks up six children and keeps only Start visible;
 * showPanel and hidePanel then switch panels by name and log unknown ones. Panels run Init in
 * their Awake, before this Start, so _Obj is ready when it is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBUIManage : MonoBehaviour
{
    /// <summary>
    /// 自己的实例
    /// </summary>
    private static BBUIManage self;

    //Panel对象UIFormID和UIBase
    public Dictionary<string, BBUIBase> panelDic;
    public Dictionary<int, BBUIShowState> Dic_ShowState;

    /// <summary>
    /// Set by the latest Awake; null until then.
    /// </summary>
    public static BBUIManage Self { get { return self; } }

    void Awake()
    {
        self = this;
    }

    void Start()
    {
        // Keys must match the child object names, since the panels call showPanel and hidePanel
        // with these strings.
        panelDic = new Dictionary<string, BBUIBase>();
        panelDic.Add("Start", transform.Find("Start").GetComponent<BBUIBase>());
        panelDic.Add("Run", transform.Find("Run").GetComponent<BBUIBase>());
        panelDic.Add("Choose", transform.Find("Choose").GetComponent<BBUIBase>());
        panelDic.Add("Stop", transform.Find("Stop").GetComponent<BBUIBase>());
        panelDic.Add("Win", transform.Find("Win").GetComponent<BBUIBase>());
        panelDic.Add("Lose", transform.Find("Lose").GetComponent<BBUIBase>());
        panelDic["Run"]._Obj.SetActive(false);
        panelDic["Choose"]._Obj.SetActive(false);
        panelDic["Stop"]._Obj.SetActive(false);
        panelDic["Win"]._Obj.SetActive(false);
        panelDic["Lose"]._Obj.SetActive(false);

        Dic_ShowState = new Dictionary<int, BBUIShowState>();
        // Ten empty BBUIShowState entries keyed 0 to 9.
        for (int i = 0; i < 10; i++)
        {
            Dic_ShowState.Add(i, new BBUIShowState());
        }


    }

    public void showPanel(string _panelName)
    {
        Debug.Log("已经进入showPanel");

        BBUIBase panel;
        if (panelDic.TryGetValue(_panelName, out panel))
        {

            Debug.Log("----------------------");

            panel.Show();
        }
        else
        {
            Debug.Log("没有此页面: " + _panelName);
        }
    }

    public void hidePanel(string _panelName)
    {
        Debug.Log("已经进入hidePanel");

        BBUIBase panel;
        if (panelDic.TryGetValue(_panelName, out panel))
        {

            Debug.Log("----------------------");

            panel.Hide();
        }
        else
        {
            Debug.Log("没有此页面: " + _panelName);
        }
    }

}


/// <summary>
/// Holds a transform and its GameObject together once init is called.
/// </summary>
public class BBUIShowState
{
    public Transform trans;
    public GameObject obj;
    public void init(Transform go, int idx)
    {
        trans = go;
        obj = go.gameObject;
    }
}

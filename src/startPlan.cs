/*
 * Freezes game time when it starts; its start button plays a click sound, hides this panel and
 * asks UIManager to show runPlan.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class startPlan : GoldUibase
{

    private void Awake()
    {
        Init();
    }


    void Start()
    {
        //暂停时间
        Time.timeScale = 0;
    }

    private void btn_onclickStart(GameObject go)
    {
        Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[2]);
        Hide();
        UIManager.Self.showPanel("runPlan");
    }

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(_Trans.Find("start").gameObject).onClick = btn_onclickStart;
    }


}

/*
 * Title panel that freezes game time on Start; its "start" button hides it and asks zUIManager to
 * show the run panel.
 */
using UnityEngine;

public class zStartPlan : cymeNixUIbase
{
	void Awake ()
	{
		Init ();
	}

	void Start ()
	{
		Time.timeScale = 0;

	}

	void btn_onclickStart(GameObject go)
	{
		Hide ();
		zUIManager.Self.showPanel("zRunPlan");
	}

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(_Trans.Find("start").gameObject).onClick = btn_onclickStart;
	}
	void Update () 
	{
	}
}

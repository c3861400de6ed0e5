/*
 * Handles the top-accessory picker panel. Start binds the hide button and four buttons PF0 to PF3
 * under PlanLeftScrollView. A click on PFn reads digit n from the button name and stores it in
 * ThreeDManager's Id and in brage.Accessories. It then hides every top accessory, shows accessory
 * n, opens the second-two panel and sets that panel's title, or for PF3 moves the panel back. The
 * hide button moves this panel back, brings FirstScrollView in and moves both second panels back.
 */
using UnityEngine;
using System.Collections.Generic;

public class FifthScrollView : GoldSmartUibase {
    private static Dictionary<string, int> ln;
	void Awake()
	{
		Init();
	}
	void Start () {
		UIEventListener.Get(_Trans.Find("ButtenContHide").gameObject).onClick = btn_secendHide;
        for(int i=0;i<4;i++)
        {
            // The buttons must be named PF0 to PF3, because the click handler reads the index back
            // out of the name.
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF"+i).gameObject).onClick = btn_HidCarTopAccessories;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override void Init ()
	{
		base.Init ();

	}
    void btn_HidCarTopAccessories(GameObject go)
    {
        // Substring(2, 1) takes the third character, so PF2 gives 2; a shorter name or a non-digit
        // there makes the conversion throw.
        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        ThreeDManager.Self.brage.Accessories = System.Convert.ToInt16(go.name.Substring(2, 1));
        // Hiding all four first means only accessory n is active after the next line.
        ThreeDManager.Self.HidCarTopAccessories();
        // Accessory keys run 0 to 3, matching PF0 to PF3.
        ThreeDManager.Self.Dic_ShowCarTopAccessories[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);
        UISmartManager.Self.MovSecondTwoPlan();
        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        switch (go.name)
        {
            case "PF0":
                UISmartManager.Self.panelDic["SecondTwoScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "兔耳配件颜色选择";
                break;
            case "PF1":
                UISmartManager.Self.panelDic["SecondTwoScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "鼠耳配件颜色选择";
                break;
            case "PF2":
                UISmartManager.Self.panelDic["SecondTwoScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "发条配件颜色选择";
                break;
            case "PF3":
                // PF3 sets no title and calls BMovSecondTwoPlan right after the MovSecondTwoPlan
                // call above.
                UISmartManager.Self.BMovSecondTwoPlan();
                break;
        }
    }
    private void btn_firstShow(GameObject go)
    {
        UISmartManager.Self.MovPlan("ThirdScrollView");//打开下方列表
        _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }
    private void btn_secendHide(GameObject go)
    {
        // Order matters: this panel goes out before FirstScrollView comes in, then both second
        // panels are moved back.
        UISmartManager.Self.BMovPlan("FifthScrollView");
        UISmartManager.Self.MovPlan("FirstScrollView");
        UISmartManager.Self.BMovSecondPlan();
        UISmartManager.Self.BMovSecondTwoPlan();
    }

    private void btn_color(GameObject go)
    {
    }
    private void btn_secondShow(GameObject go)
    {
    }
	
}

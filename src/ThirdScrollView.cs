/*
 * Body part panel with two buttons. PF0 selects part 0 and PF1 selects part 1 through
 * ThreeDManager.Id. The button then titles the body colour panel to match and slides that panel in
 * together with its save button. The hide button reverses all of these: it slides out this panel,
 * the colour panel and the save button, and brings the first menu back.
 */
using UnityEngine;

public class ThirdScrollView : GoldSmartUibase
{

    #region Mono

    private void Awake()
    {
        Init();
    }

    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(_Trans.Find("ButtenContHide").gameObject).onClick = btn_secendHide;

        for (int i = 0; i < 2; i++)
        {
            // Only PF0 and PF1 are wired, so Id is 0 or 1 here.
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF" + i).gameObject).onClick = btn_ShowCarColor;
        }
    }


    // Update is called once per frame
    private void Update()
    {
    }

    #endregion


    public override void Init()
    {
        base.Init();
    }

    private void btn_HidCarWheel(GameObject go)
    {
        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        ThreeDManager.Self.HidCarWhell();
        ThreeDManager.Self.Dic_ShowCarWhell[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);
        UISmartManager.Self.MovSecondPlan();
    }


    private void btn_ShowCarColor(GameObject go)
    {
        // Id is set before the colour panel opens. SecendScrollView reads it each frame to choose
        // between four and eight colour buttons.
        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        if (go.name == "PF0")
        {
            // PF0 gets the frame title and every other button gets the panel title.
            UISmartManager.Self.panelDic["SecondScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "车身结构";
        }
        else
        {
            UISmartManager.Self.panelDic["SecondScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "车身面板";
        }
        UISmartManager.Self.MovSecondPlan();

        // The save button has its own paused tween and must be played separately from the panel.
        UISmartManager.Self.MovSaveButen();
    }

    private void btn_firstShow(GameObject go)
    {
        UISmartManager.Self.MovPlan("ThirdScrollView");
        _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }

    private void btn_secendHide(GameObject go)
    {

    
        UISmartManager.Self.BMovPlan("ThirdScrollView");
        UISmartManager.Self.MovPlan("FirstScrollView");

        // The colour panel and save button are closed too, so they do not stay open after their
        // parent panel leaves.
        UISmartManager.Self.BMovSecondPlan();
        UISmartManager.Self.BMovSaveButen();
    }

    private void btn_color(GameObject go)
    {

    }

    private void btn_secondShow(GameObject go)
    {



    }

}

/*
 * Wheel selection panel with four buttons, PF0 to PF3. Each button reads its index from its name,
 * then stores it as ThreeDManager.Id and in brage.Whell, the saved configuration. It then hides
 * every wheel and enables only the chosen one. The hide button slides this panel out and the first
 * menu back in.
 */
using UnityEngine;

public class FourthScrollView : GoldSmartUibase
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
 
        for (int i = 0; i < 4; i++)
        {
            // Button names PF0 to PF3 give wheel indices 0 to 3.
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF" + i).gameObject).onClick = btn_HidCarWheel;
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
        ThreeDManager.Self.brage.Whell = System.Convert.ToInt16(go.name.Substring(2, 1));
        // All wheels are hidden before the chosen one is enabled, so exactly one wheel stays
        // visible.
        ThreeDManager.Self.HidCarWhell();
        ThreeDManager.Self.Dic_ShowCarWhell[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);
    }

    private void btn_firstShow(GameObject go)
    {
        UISmartManager.Self.MovPlan("ThirdScrollView");
        _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }

    private void btn_secendHide(GameObject go)
    {
        UISmartManager.Self.BMovPlan("FourthScrollView");
        UISmartManager.Self.MovPlan("FirstScrollView");
    }

    private void btn_color(GameObject go)
    {

    }

    private void btn_secondShow(GameObject go)
    {



    }

}

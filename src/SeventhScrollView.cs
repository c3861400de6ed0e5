/*
 * Preset panel whose four buttons each rebuild the whole car. PF0 and PF1 apply fixed combinations
 * of body colours, wings and wheel. PF2 rebuilds the car from the values held in brage after
 * jsonSave runs. Any other button applies the same default look that UISmartManager.lnitMenu uses.
 * Every branch calls linitalize first, so each preset starts from a reset model rather than adding
 * to the previous one. The hide button slides this panel out and the first menu back in.
 */
using UnityEngine;

public class SeventhScrollView : GoldSmartUibase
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
            // Only btn_ShowCarCustom is wired to the buttons here.
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF" + i).gameObject).onClick = btn_ShowCarCustom;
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
        // The index is parsed from the third character of the name: "PF1" gives 1.
        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        ThreeDManager.Self.HidCarWhell();
        ThreeDManager.Self.Dic_ShowCarWhell[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);
        UISmartManager.Self.MovSecondPlan();

    }


    private void btn_ShowCarColor(GameObject go)
    {

        ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
        if (go.name == "PF0")
        {
            // The key "SecondScrollView" maps to the SecendScrollView object in
            // UISmartManager.panelDic. This title goes on that panel's Name label.
            UISmartManager.Self.panelDic["SecondScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "车身结构";
        }
        else
        {
            UISmartManager.Self.panelDic["SecondScrollView"].transform.Find("Name").GetComponent<UILabel>().text = "车身面板";
        }
        UISmartManager.Self.MovSecondPlan();
    }

    private void btn_ShowCarCustom(GameObject go)
    {
        if (go.name == "PF0")
        {
            // 天使
            ThreeDManager.Self.linitalize();
            // Part 0 is the one recorded as FrameColor and part 1 is the one recorded as
            // BodyColor, following SecendScrollView.
            ThreeDManager.Self.Chang_body_Color(0, 0);
            ThreeDManager.Self.Chang_body_Color(1, 0);
            ThreeDManager.Self.Dic_ShowCarWings[1].obj.SetActive(true);
            ThreeDManager.Self.Chang_Wings_Color(1, 2);
            // All wheels are hidden before one is enabled, so only wheel 1 remains visible.
            ThreeDManager.Self.HidCarWhell();
            ThreeDManager.Self.Dic_ShowCarWhell[1].obj.SetActive(true);
        }
        else if (go.name == "PF1")
        {
            // 恶魔
            ThreeDManager.Self.linitalize();
            ThreeDManager.Self.Chang_body_Color(0, 0);
            ThreeDManager.Self.Chang_body_Color(1, 8);
            // This preset uses wing 0 with colour 3, where PF0 uses wing 1 with colour 2.
            ThreeDManager.Self.Dic_ShowCarWings[0].obj.SetActive(true);
            ThreeDManager.Self.Chang_Wings_Color(0, 3);
            ThreeDManager.Self.HidCarWhell();
            ThreeDManager.Self.Dic_ShowCarWhell[0].obj.SetActive(true);
        }
        else if (go.name == "PF2")

        {
            ThreeDManager.Self.linitalize();
            // brage is read only after ModifyField and then GetField have run, so the rebuild uses
            // whatever those calls leave in brage.
            jsonSave.ModifyField();
            jsonSave.GetField();

            ThreeDManager.Self.Chang_body_Color(0, ThreeDManager.Self.brage.FrameColor);
            ThreeDManager.Self.Chang_body_Color(1, ThreeDManager.Self.brage.BodyColor);

            // The stored indices are used directly as dictionary keys, so an index with no entry
            // throws KeyNotFoundException.
            ThreeDManager.Self.Dic_ShowCarTopAccessories[ThreeDManager.Self.brage.Accessories].obj.SetActive(true);
            ThreeDManager.Self.Chang_Plugin_Color(ThreeDManager.Self.brage.Accessories, ThreeDManager.Self.brage.AccessoriesColor);

            
            ThreeDManager.Self.Dic_ShowCarWings[ThreeDManager.Self.brage.Wings].obj.SetActive(true);
            ThreeDManager.Self.Chang_Wings_Color(ThreeDManager.Self.brage.Wings, ThreeDManager.Self.brage.WingsColor);

            ThreeDManager.Self.HidCarWhell();
            ThreeDManager.Self.Dic_ShowCarWhell[ThreeDManager.Self.brage.Whell].obj.SetActive(true);
        }
        else
        {
            ThreeDManager.Self.linitalize();
            // Body colours 3 and 4 with wheel 3 are the same values that UISmartManager.lnitMenu
            // applies.
            ThreeDManager.Self.Chang_body_Color(0, 3);
            ThreeDManager.Self.Chang_body_Color(1,4);
            ThreeDManager.Self.Dic_ShowCarWhell[3].obj.SetActive(true);

        }   

    }

    private void btn_firstShow(GameObject go)
    {
        UISmartManager.Self.MovPlan("ThirdScrollView");
        _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }

    private void btn_secendHide(GameObject go)
    {

        // This panel slides out before the first menu slides in.
        UISmartManager.Self.BMovPlan("SeventhScrollView");
        UISmartManager.Self.MovPlan("FirstScrollView");
    }

    private void btn_color(GameObject go)
    {

    }

    private void btn_secondShow(GameObject go)
    {



    }

}

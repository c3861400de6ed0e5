/*
 * Main category menu panel that routes the user to the five customisation sub-panels. Awake runs
 * Init so that _Trans is set before Start looks up child buttons. Each category button slides its
 * sub-panel in through UISmartManager.MovPlan and slides this panel out with BMovPlan. Two of the
 * buttons first set ThreeDManager.MID, which the shared colour panel reads later. The show and
 * hide buttons slide this panel in and out and toggle the show button to match.
 */
using UnityEngine;

public class FirstScrollView : GoldSmartUibase
{
        #region Mono

        private void Awake()
        {
            Init();
        }

        // Use this for initialization
        private void Start()
        {
            // Paths are relative to this panel. A missing child makes Find return null, and the
            // .gameObject access then throws.
            UIEventListener.Get(_Trans.Find("ButtenContShow").gameObject).onClick = btn_firstShow;
            UIEventListener.Get(_Trans.Find("ButtenContHide").gameObject).onClick = btn_firstHide;

            // PF0 to PF4 each map to one fixed sub-panel name. The names must match keys that
            // UISmartManager adds to panelDic.
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF0").gameObject).onClick = btn_ShowSecendDIY;
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF1").gameObject).onClick = btn_ShowSecendMue;
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF2").gameObject).onClick = btn_ShowSecenTyre;
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF3").gameObject).onClick = btn_ShowSecenAccessories;
            UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF4").gameObject).onClick = btn_ShowSecenWings;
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
            ThreeDManager.Self.HidCarWhell();
            // The wheel index is the third character of the button name: "PF3" gives "3", which
            // gives 3. This only works for single-digit names.
            ThreeDManager.Self.Dic_ShowCarWhell[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);

            UISmartManager.Self.MovSecondPlan();
        }

        private void btn_ShowSecendDIY(GameObject go)
        {
            UISmartManager.Self.MovPlan("SeventhScrollView");
            UISmartManager.Self.BMovPlan("FirstScrollView");
        }
        private void btn_ShowSecendMue(GameObject go)
        {
           UISmartManager.Self.MovPlan("ThirdScrollView");
           UISmartManager.Self.BMovPlan("FirstScrollView");
        }
        private void btn_ShowSecenTyre(GameObject go)
        {
            UISmartManager.Self.MovPlan("FourthScrollView");
            UISmartManager.Self.BMovPlan("FirstScrollView");
        }

        private void btn_ShowSecenAccessories(GameObject go)
        {
            // MID 0 makes the colour buttons in SecendTwoScrollView recolour accessories instead
            // of wings.
            ThreeDManager.Self.MID = 0;
            UISmartManager.Self.MovPlan("FifthScrollView");
            UISmartManager.Self.BMovPlan("FirstScrollView");
        }

        private void btn_ShowSecenWings(GameObject go)
        {
            // MID 1 makes the SecendTwoScrollView colour buttons recolour wings.
            ThreeDManager.Self.MID = 1;
            UISmartManager.Self.MovPlan("SixthScrollView");
            UISmartManager.Self.BMovPlan("FirstScrollView");
        }

    private void btn_firstShow(GameObject go)
    {
        UISmartManager.Self.MovPlan("FirstScrollView");
        // The show button stays hidden while the panel is slid in. btn_firstHide turns it back on.
        _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }

    private void btn_firstHide(GameObject go)
    {
        UISmartManager.Self.BMovPlan("FirstScrollView");
        _Trans.Find("ButtenContShow").gameObject.SetActive(true);

    }

    private void btn_color(GameObject go)
    {

    }

    private void btn_secondShow(GameObject go)
    {



    }

}

/*
 * Wing selection panel with three buttons. A button stores its index as ThreeDManager.Id and in
 * brage.Wings, hides all wings and shows the chosen one. It then slides in the shared colour panel
 * and sets that panel's title. PF2 opens the colour panel like the others, but it is slid straight
 * back out, so no colour is offered for that choice. The hide button closes this panel and the
 * colour panel and brings the first menu back.
 */
using UnityEngine;

public class SixthScrollView : GoldSmartUibase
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

            // Button names PF0 to PF2 give wing indices 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                UIEventListener.Get(_Trans.Find("PlanLeftScrollView/PF" + i).gameObject).onClick = btn_HidCarWings;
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

        private void btn_HidCarWings(GameObject go)
        {
            // The index comes from the third character of the name: "PF0" gives 0.
            ThreeDManager.Self.Id = System.Convert.ToInt16(go.name.Substring(2, 1));
            ThreeDManager.Self.brage.Wings = System.Convert.ToInt16(go.name.Substring(2, 1));
            ThreeDManager.Self.HidCarWings();
            ThreeDManager.Self.Dic_ShowCarWings[System.Convert.ToInt16(go.name.Substring(2, 1))].obj.SetActive(true);
            // This also hides SecendScrollView's save button, because MovSecondTwoPlan turns it
            // off.
            UISmartManager.Self.MovSecondTwoPlan();

            if (go.name == "PF0")
            {
                UISmartManager.Self.panelDic["SecondTwoScrollView"]._Trans.Find("Name").GetComponent<UILabel>().text = "天使翅膀配色";
            }
            else if (go.name == "PF1")
            {
                UISmartManager.Self.panelDic["SecondTwoScrollView"]._Trans.Find("Name").GetComponent<UILabel>().text = "恶魔翅膀配色";
            }
            else
            {
                // For PF2 the colour panel opened just above is played back at once. That also
                // turns the SecendScrollView save button back on.
                UISmartManager.Self.BMovSecondTwoPlan();
            }
        }

        private void btn_firstShow(GameObject go)
        {
            UISmartManager.Self.MovPlan("ThirdScrollView");
            _Trans.Find("ButtenContShow").gameObject.SetActive(false);
        }

        private void btn_secendHide(GameObject go)
        {
            UISmartManager.Self.BMovPlan("SixthScrollView");
            UISmartManager.Self.MovPlan("FirstScrollView");
            // The colour panel is closed as well, in case a wing had opened it.
            UISmartManager.Self.BMovSecondTwoPlan();
        }

        private void btn_color(GameObject go)
        {

        }

        private void btn_secondShow(GameObject go)
        {



        }

}

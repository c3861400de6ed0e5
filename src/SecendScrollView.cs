/*
 * Body colour panel with eight colour buttons, M0 to M7. It applies the picked colour to the car
 * part selected by ThreeDManager.Id, which the opening panel (such as ThirdScrollView) sets. It
 * also records the colour in brage: as FrameColor when Id is 0, otherwise as BodyColor. Each frame
 * it shows or hides the upper four buttons depending on Id. The save button hands the
 * configuration to jsonSave.ModifyField.
 */
using UnityEngine;

public class SecendScrollView : GoldSmartUibase
{

        #region Mono

        private void Awake()
        {
            Init();
        }

        // Use this for initialization
        private void Start()
        {
            UIEventListener.Get(_Trans.Find("SaveButen").gameObject).onClick = btn_seveButen;

            for (int i = 0; i < 8; i++)
            {
               // Colour indices 0 to 7 come from the child names M0 to M7.
               UIEventListener.Get(_Trans.Find("PlanDondView/M" + i).gameObject).onClick = btn_changeBodyColor;
            }
        }

        // Update is called once per frame
        private void Update()
        {
            // This runs every frame. When Id is 0, only M0 to M3 stay visible; for any other Id
            // all eight are visible.
            if (ThreeDManager.Self.Id == 0)
            {
                for (int i = 4; i < 8; i++)
                {
                    transform.Find("PlanDondView/M" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 4; i < 8; i++)
                {
                    transform.Find("PlanDondView/M" + i).gameObject.SetActive(true);
                }
            }
        }

        #endregion


        public override void Init()
        {
            base.Init();
        }


        private void btn_changeBodyColor(GameObject go)
        {
            // The colour index is the second character of the name: "M5" gives 5. Only
            // single-digit names parse correctly.
            ThreeDManager.Self.Chang_body_Color(ThreeDManager.Self.Id, System.Convert.ToInt16(go.name.Substring(1, 1)));
            if (ThreeDManager.Self.Id == 0)
            {
                ThreeDManager.Self.brage.FrameColor = System.Convert.ToInt16(go.name.Substring(1, 1));
            }
            else
            {
                ThreeDManager.Self.brage.BodyColor = System.Convert.ToInt16(go.name.Substring(1, 1));
            }

        }


        private void btn_seveButen(GameObject go)
        {
            jsonSave.ModifyField();
            // 保存数据

        }

        private void btn_color(GameObject go)
        {

        }

        private void btn_secondShow(GameObject go)
        {



        }

}

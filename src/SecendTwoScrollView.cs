/*
 * Colour panel shared by accessories and wings. The MID value set before it opens decides which
 * part each colour button recolours, and which brage field stores the picked index. The button
 * name gives the colour index: "M2" gives 2. ThreeDManager.Id selects which accessory or wing is
 * recoloured.
 */
using UnityEngine;

public class SecendTwoScrollView : GoldSmartUibase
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
                UIEventListener.Get(_Trans.Find("PlanDondView/M" + i).gameObject).onClick = btn_changePluginColor;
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

        private void btn_changePluginColor(GameObject go)
        {
            // FirstScrollView sets MID to 0 for accessories. Any other value, such as the 1 set
            // for wings, takes the else branch.
            if (ThreeDManager.Self.MID == 0)
            {
                ThreeDManager.Self.Chang_Plugin_Color(ThreeDManager.Self.Id, System.Convert.ToInt16(go.name.Substring(1, 1)));
                ThreeDManager.Self.brage.AccessoriesColor = System.Convert.ToInt16(go.name.Substring(1, 1));
            }
            else
            {
                ThreeDManager.Self.Chang_Wings_Color(ThreeDManager.Self.Id, System.Convert.ToInt16(go.name.Substring(1, 1)));
                ThreeDManager.Self.brage.WingsColor = System.Convert.ToInt16(go.name.Substring(1, 1));
            }

            
        }

        private void btn_seveButen(GameObject go)
        {
            // Saves the brage fields set by the colour buttons.
            jsonSave.ModifyField();
            // 保存数据
        }
}

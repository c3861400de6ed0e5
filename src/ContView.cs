/*
 * Initializes the panel in Awake, then in Start wires the ButtenContHide child's click to
 * UISmartManager's Refresh.
 */
using UnityEngine;

public class ContView : GoldSmartUibase {
    // Use this for initialization
    
    void Awake()
    {
        Init();
    }
	void Start () {

        // The assignment replaces any earlier onClick handler rather than adding one, and a
        // missing child makes .gameObject throw.
        UIEventListener.Get(_Trans.Find("ButtenContHide").gameObject).onClick = btn_Refresh;
	}

	// Update is called once per frame
	void Update () {
	
	}

    public override void Init()
    {
        base.Init();
    }

    private void btn_firstShow(GameObject go)
    {

       // Moves the ThirdScrollView panel in, then hides the show button under this panel.
       UISmartManager.Self.MovPlan("ThirdScrollView");//打开下方列表
         _Trans.Find("ButtenContShow").gameObject.SetActive(false);
    }

    private void btn_Refresh(GameObject go)
    {
        UISmartManager.Self.Refresh();
    }    
    private void btn_color(GameObject go)
    {
    }
    private void btn_secondShow(GameObject go)
    {
    }  
}

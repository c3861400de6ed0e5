/*
 * Singleton that registers the start and run panels by name and builds piece lists for a 20-piece
 * hard board and a 12-piece easy board. It then shuffles the hard board. zRunPlan polls
 * ContrastPostion and ContrastPostionEasy each frame to detect a solved board and calls InitPT
 * again for the hard challenge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class zUIManager : MonoBehaviour
{
	private static zUIManager self;
	public Dictionary<string,cymeNixUIbase> zPaneDic;
    /// <summary>
    /// Shown as the score by zRunPlan; its starting value 2000 also blocks the easy win until it
    /// changes.
    /// </summary>
    public int count = 2000;
    List<_ContrastItem> Image = new List<_ContrastItem>();
    public List<_ContrastItem> ImageEasy = new List<_ContrastItem>();
    public zUIManager(){}
	public static zUIManager Self {
		get { return self; }
	}

	void Awake ()
	{
		// The first instance to wake becomes Self; any later one is never returned.
		if(self ==null)
		{
			self =this;
		}
	}
	void Start () 
	{
		zPaneDic=new Dictionary<string, cymeNixUIbase> ();
		zPaneDic.Add ("zStartPlan", transform.Find("zHYUI/uigroup_01").GetComponent<cymeNixUIbase>());
		zPaneDic.Add("zRunPlan",transform.Find("zHYUI/uigroup_02").GetComponent<cymeNixUIbase>());
		// Only the start panel stays visible at launch; showPanel switches the run panel on.
		zPaneDic ["zRunPlan"]._Obj.SetActive (false);
        for (int i = 0; i < 20; i++)
        {
            _ContrastItem itm = new _ContrastItem();
            Debug.LogError("已经进入字典");
            GameObject uiRoot = GameObject.Find("zHYUI");
            // Each hard piece is child "l"+i of cell "Cell"+i, so the board is solved until InitPT
            // shuffles it.
            itm.init(uiRoot.transform.Find("uigroup_02/PlayGame/Cell" + i + "/l" + i), i);
            Image.Add(itm);
            Debug.LogError("字典已经进入");
            Debug.Log(Image[i].trans.name);
        }

        for (int i = 0; i < 12; i++)
        {
            _ContrastItem itm = new _ContrastItem();
			Transform comparison = transform.Find ("zHYUI/uigroup_02/PlayGameEasy");
            itm.init(comparison.Find("Cell" + i + "/l" + i), i);
            ImageEasy.Add(itm);
            Debug.LogError("字典已经进入");
            Debug.Log(ImageEasy[i].trans.name);
        }
        InitPT();
        if (Screen.orientation!=ScreenOrientation.Landscape)
        {
            Screen.orientation = ScreenOrientation.Landscape;
        }        
    }
    /// <summary>
    /// 点击继续玩的时候初始化
    /// </summary>
    public void InitPT()
    {
        for (int i = 0; i < 20; i++)
        {
            Transform temp;

            // Random.value lies in [0,1], so idx ranges 0 to 18. For example, 0.3 gives ceil(5.4)
            // = 6, and pieces i and 6 exchange parent cells and snap to each cell's origin.
            int idx = (int)Mathf.Ceil(UnityEngine.Random.value * 18);
            temp = Image[i].trans.parent;
            Image[i].trans.parent = Image[idx].trans.parent;
            Image[i].trans.localPosition = Vector3.zero;
            Image[idx].trans.parent = temp;
            Image[idx].trans.localPosition = Vector3.zero;
        }
    }
   //判断hard的图层是否对齐
    public  bool ContrastPostion(bool will)
    {        
        foreach (_ContrastItem temp in Image)
        {
            // "Cel" plus a piece name like "l3" gives "Cell3", so a piece matches only in its
            // starting cell; the first mismatch returns false.
            if ("Cel" + temp.trans.name == temp.trans.parent.name)
            {
                will = true;

            }
            else
            {
                will = false;
                break;
            }
        } 
        return will;
    }
    //判断easy的图层是否对齐
    public bool ContrastPostionEasy(bool will)
    {
        foreach (_ContrastItem temp in ImageEasy)
        {
            if ("Cel" + temp.trans.name == temp.trans.parent.name)
            {
                will = true;

            }
            else
            {
                will = false;
                break;
            }
        }
        return will;
    }
    /// <summary>
    /// 显示页面
    /// </summary>
    /// <param name="page">Page.</param>
    public void showPanel(string _panelName )
    {
		cymeNixUIbase _panel;
		if (zPaneDic.TryGetValue (_panelName, out _panel)) {
			_panel.Show ();
			// Showing the run panel also sets isStart, which begins its 3-2-1 countdown.
			zRunPlan temp = _panel as zRunPlan;
			if (temp != null) {
				temp.isStart = true;
			}
		} else {
			Debug.Log ("没有此页：" + _panelName);
		}
		
	}

	/// <summary>
	/// 隐藏页面
	/// </summary>
	/// <param name="page">Page.</param>
	public void hidePanel( string _panelName)
	{
		cymeNixUIbase _panel;
		if (zPaneDic.TryGetValue (_panelName, out _panel)) {
			_panel.Hide ();
		} else {
			Debug.Log ("没有此页面：" + _panelName);
		}
	}

	void Update () 
	{

	}
}
public class _ContrastItem
{//不加载图片
    public Transform trans;
    public GameObject obj;
    public string name;
    public knaPsankitem kna;
    public _ContrastItem() { }
    public void init(Transform go, int idx)
    {
        this.trans = go;
        this.obj = go.gameObject;
        this.name = go.name;
        this.kna = go.GetComponent<knaPsankitem>();
    }
}

/*
 * Pairs the equipment list entry component with the view that handles it. Each EquipItem registers
 * a click listener that passes itself to ItemView.Instance. A cancel item hides every model and
 * clears the active person model. Any other item hides the previously chosen equip and has
 * ModelManager show the one at its idx.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipItem : MonoBehaviour
{

    public int idx;
    public bool isCancel;

    void Awake()
    {
        // Clicks only reach the view once ItemView's Awake has set Instance.
        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
    }

    void OnItemClick(GameObject go)
    {
        ItemView.Instance.OnBtnClickInItem(this);
    }
}

public class ItemView : MenuContentView
{
    /// <summary>
    /// 装备集合
    /// </summary>
    public List<Equip> equipList;

    private int curModelIdx = -1; //当前显示的模型索引

    /// <summary>
    /// ItemView.Instance is set in Awake and holds the last ItemView to wake.
    /// </summary>
    static public ItemView Instance
    {
        get;
        protected set;
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 当列表中的按钮被点击
    /// </summary>
    /// <param name="item"></param>
    public void OnBtnClickInItem(EquipItem item)
    {
        if (item.isCancel)//没选择任何 就不用管了
        {
            ModelManager.Instance.HideAll();
            curModelIdx = -1;
            ModelManager.Instance.CurActivePersonModel = null;
            return;
        }

        //用来记录上一个显示的
        if (curModelIdx != -1)
        {
            equipList[curModelIdx].Hide();
        }
        // item.idx must be a valid index into equipList, or indexing throws.
        curModelIdx = item.idx;

        ModelManager.Instance.HideAll();//隐藏模型
        ModelManager.Instance.ShowEquip(equipList[item.idx]);
    }
}

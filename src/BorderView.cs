/*
 * Handles clicks from border list items. A cancel item hides every model and clears the active
 * person model. Any other item hides the previous border and has ModelManager show the chosen one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BorderView : MenuContentView
{

    /// <summary>
    /// 边框集合
    /// </summary>
    public List<Border> borderList;

    private int curModelIdx = -1; //当前显示的模型索引

    /// <summary>
    /// BorderView.Instance is set in Awake and holds the last BorderView to wake.
    /// </summary>
    static public BorderView Instance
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
    public void OnBtnClickInItem(BorderItem item)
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
            borderList[curModelIdx].Hide();
        }
        // item.idx must be a valid index into borderList, or indexing throws.
        curModelIdx = item.idx;

        ModelManager.Instance.HideAll();//隐藏模型
        ModelManager.Instance.ShowBorder(borderList[item.idx]);
    }

}

/*
 * Keeps exactly one tab selected in tagItemList and shows only the matching view in
 * MenuContentViewList, pairing them by index, so the two lists must line up. Start selects tab 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class TagMenu : MonoBehaviour
{
    public List<TagItem> tagItemList;

    public List<MenuContentView> MenuContentViewList;

    void Awake()
    {
        for (int i = 0; i < tagItemList.Count; i++)
        {
            UIEventListener.Get(tagItemList[i].gameObject).onClick = OnTagItemClick;
        }
    }

    private int curIndex;

    public void SelectMenuItem(int idx)
    {

        // curIndex starts at 0, so Start's first call resets item 0 and then selects it again.
        tagItemList[curIndex].SetNormalState();
        tagItemList[idx].SetSelectedState();

        MenuContentViewList[curIndex].Hide();
        MenuContentViewList[idx].Show();

        curIndex = idx;
    }

    void OnTagItemClick(GameObject go)
    {
        TagItem item = go.GetComponent<TagItem>();
        // The clicked object must carry a TagItem whose idx equals its position in tagItemList.
        SelectMenuItem(item.idx);
    }

    void Start()
    {
        SelectMenuItem(0);
    }

}

/*
 * Attached to a border list entry; each click passes this item, with its idx and isCancel flags,
 * to BorderView.Instance.
 */
using UnityEngine;

/// <summary>
/// 边框列表项
/// </summary>
public class BorderItem : MonoBehaviour
{
    public int idx;
    public bool isCancel;

    void Awake()
    {
        // Clicks only reach the view once BorderView's Awake has set Instance.
        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
    }

    void OnItemClick(GameObject go)
    {
        BorderView.Instance.OnBtnClickInItem(this);
    }
}

/*
 * Attached to a festival list entry; each click passes this item, with its idx and isCancel flags,
 * to FestivalView.Instance.
 */
using UnityEngine;

/// <summary>
/// 节日列表项
/// </summary>
public class FestivalItem : MonoBehaviour
{
    public int idx;
    public bool isCancel;

    void Awake()
    {
        // Clicks only reach the view once FestivalView's Awake has set Instance.
        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
    }

    void OnItemClick(GameObject go)
    {
        FestivalView.Instance.OnBtnClickInItem(this);
    }
}

/*
 * Attached to a person list entry; each click passes this item, with its idx and isCancel flags,
 * to PersonView.Instance.
 */
using UnityEngine;

/// <summary>
/// 人物角色列表项
/// </summary>
public class PersonItem : MonoBehaviour
{
    public int idx;
    public bool isCancel;

    void Awake()
    {
        // Clicks only reach the view once PersonView's Awake has set Instance.
        UIEventListener.Get(this.gameObject).onClick = OnPersonItemClick;
    }

    void OnPersonItemClick(GameObject go)
    {
        PersonView.Instance.OnBtnClickInItem(this);
    }
}

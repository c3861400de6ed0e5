/*
 * Base for menu panels; Show and Hide toggle the GameObject's active state.
 */
using UnityEngine;

/// <summary>
/// 菜单内容界面
/// </summary>
public class MenuContentView : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}

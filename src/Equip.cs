/*
 * Shows or hides this model by switching its whole GameObject on or off.
 */
using UnityEngine;

/// <summary>
/// 装备模型, 由ModelManager显示
/// </summary>
public class Equip : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows or hides this character model by switching its GameObject on or off.
 */
using UnityEngine;

/// <summary>
/// 人物角色模型, 由ModelManager显示
/// </summary>
public class Person : MonoBehaviour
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

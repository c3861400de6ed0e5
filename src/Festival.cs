/*
 * Shows or hides this festival model by turning its GameObject on or off.
 */
using UnityEngine;

/// <summary>
/// 节日模型, 由ModelManager显示
/// </summary>
public class Festival : MonoBehaviour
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

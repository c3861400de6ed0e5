/*
 * Shows or hides its own GameObject by setting its active state.
 */
using UnityEngine;

/// <summary>
/// 边框模型, 由ModelManager显示
/// </summary>
public class Border : MonoBehaviour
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

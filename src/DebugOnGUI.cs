/*
 * Draws a tall on-screen button that starts TouchController's ResetPosition as a coroutine when
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugOnGUI : MonoBehaviour
{
    private void OnGUI()
    {
        if (GUILayout.Button("Reset Postion", GUILayout.Height(100)))
        {
            StartCoroutine(TouchController.Instance.ResetPosition());
        }

    }
}

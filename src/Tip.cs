/*
 * Activates the tip, sets its text and replays every TweenAlpha on this object from its start.
 */
using UnityEngine;

public class Tip : MonoBehaviour {

    public UILabel lb;

    public void Show(string text) {
        gameObject.SetActive(true);
        lb.text = text;
        TweenAlpha[] ts = GetComponents<TweenAlpha>();
        for (int i = 0; i < ts.Length; i++) {
            ts[i].ResetToBeginning();
            ts[i].PlayForward();
        }
    }
}

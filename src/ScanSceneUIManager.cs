/*
 * Shows and hides the scan overlay through a static Instance set by the latest Awake. Show
 * restarts the line tween from its beginning. Hide turns off only the scan UI, not toolViewBg, and
 * asks the Android activity to show its tool view.
 */
using UnityEngine;

public class ScanSceneUIManager : MonoBehaviour {
    public static ScanSceneUIManager Instance { get; protected set; }

    public GameObject toolViewBg;

    public GameObject scanUI;

    public TweenPosition lineTP;

    void Awake() {
        Instance = this;
    }

    public void Show() {
        toolViewBg.SetActive(true);
        scanUI.SetActive(true);

        lineTP.ResetToBeginning();
        lineTP.PlayForward();
    }

    public void Hide() {
        scanUI.SetActive(false);
        Debug.Log("ScanSceneUIManager调用showToolView");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showToolView");
    }
}

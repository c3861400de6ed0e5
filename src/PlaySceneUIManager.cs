/*
 * Connects the play scene's buttons to scene, camera, refresh and recording actions. Awake assigns
 * each click handler with = rather than +=, which replaces any handler already on that listener.
 * The public tap and long-press methods share isPhotoMovieBtnLongPress, so the tap that ends a
 * long press is told apart from a plain tap. Refresh reattaches the gyro, lets the frame end, then
 * resets the touch position and the target's animation.
 */
using System.Collections;
using cn.sharerec;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using LitJson;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Debug = UnityEngine.Debug;
public class PlaySceneUIManager : MonoBehaviour {

    const string JavaClassPath = "com.gold.arshow.activity.PlayUnityActivity";
    public GameObject backBtn;
    public GameObject changeCameraBtn;
    public GameObject refreshBtn;
    public GameObject photoMovieBtn;
    public GameObject magicBtn;
    public GameObject chooseModelBtn;
    public GameObject dialog;
    public GameObject closeBtn;
    public GameObject templateBottomBgGo;
    void Awake() {
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(changeCameraBtn).onClick = OnChangeCameraBtnClick;
        UIEventListener.Get(refreshBtn).onClick = OnRefreshBtnClick;
        UIEventListener.Get(magicBtn).onClick = OnMagicBtnClick;
        UIEventListener.Get(chooseModelBtn).onClick = OnChooseModelBtnClick;
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        
    }

    /// <summary>
    /// Asks the host Android activity to show its tool view, then hides the bottom background panel
    /// through its static instance.
    /// </summary>
    void OnCloseBtnClick(GameObject go) {
        Debug.Log("调用安卓showToolView");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showToolView");
        TemplateBottomBg.Instance.Hide();
    }

    /// <summary>
    /// Set by a long press and cleared by the next tap, so the tap that follows a long press is
    /// treated as its release rather than as a single tap.
    /// </summary>
    bool isPhotoMovieBtnLongPress = false;

    /// <summary>
    /// 单击拍照按钮
    /// </summary>
    public void OnPhotoMovieBtnTap(TapGesture gesture) {
        // Either gesture hides the dialog before anything else happens.
        dialog.SetActive(false);
        if (isPhotoMovieBtnLongPress)
        {
            isPhotoMovieBtnLongPress = false;
            Debug.Log("长按手指抬起");
        }
        else
        {
            Debug.Log("单击");
        }
        
    }
    /// <summary>
    /// 长按录屏按钮
    /// </summary>
    public void OnPhotoMovieBtnLongPress(LongPressGesture gesture) {
        isPhotoMovieBtnLongPress = true;
        dialog.SetActive(false);
    }


    void OnBackBtnClick(GameObject go) {
        SceneManager.LoadScene("Redirect");
    }

    void OnChangeCameraBtnClick(GameObject go) {
        ShowButtons.Instance.ChangeCamera();
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    void OnRefreshBtnClick(GameObject go) {
        Debug.Log("OnRefreshBtnClick");
        StartCoroutine(RefreshCoroutine());
    }

    /// <summary>
    /// AttachGyro runs first and the frame is allowed to finish. ResetPosition then starts as a
    /// separate coroutine, so the animation reset below does not wait for it to complete.
    /// </summary>
    IEnumerator RefreshCoroutine() {
        GyroController.Instance.AttachGyro();
        yield return new WaitForEndOfFrame();

        StartCoroutine(TouchController.Instance.ResetPosition());
        if (TouchController.Instance.targetGo != null) {
            TapHandler tapHandler = TouchController.Instance.targetGo.GetComponent<TapHandler>();
            if (tapHandler != null) {
                tapHandler.ResetAnimation();
            }
        }
    }

    void OnMagicBtnClick(GameObject go) {
       PlaySceneManager.Instance.OnStopMovie("8");
    }

    void OnChooseModelBtnClick(GameObject go) {
       PlaySceneManager.Instance.StartMovie();
    }

}

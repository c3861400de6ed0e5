/*
 * Keeps a list of console log messages on screen and opens a detail panel showing the message and
 * stack trace for errors and exceptions. Awake hides the panel, scroll bar and log window, then
 * subscribes OnLogGet to Unity's threaded log event. The confirm button closes the panel again.
 * OnLogGet may be called from threads other than the main one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 日志捕获器.
/// 1.捕获控制台日志.
/// </summary>
public class LogCapturer : MonoBehaviour {
    public GameObject viewObj;
    public GameObject confirmBtn;

    public GameObject TestBtn;

    public GameObject scrollBar;

    public UILabel contentLb;

    public UILabel stackTraceLb;

    public UITextList logList;

    public GameObject logWindow;

    /// <summary>
    /// Claimed by the first LogCapturer to wake, and kept for later scene loads.
    /// </summary>
    static LogCapturer instance;

    /// <summary>
    /// A duplicate is destroyed and goes no further, so it registers no log callback.
    /// </summary>
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        } else {
            instance = this;
            // Survives scene changes, so the single log subscription stays in place for the whole
            // run.
            DontDestroyOnLoad(gameObject);
        }

        viewObj.SetActive(false);
        scrollBar.SetActive(false);

        //注册回调
        Application.logMessageReceivedThreaded += OnLogGet;

        //注册确认按钮
        UIEventListener.Get(confirmBtn).onClick += OnConfirm;

        UIEventListener.Get(TestBtn).onClick += OnClickTest;

        logWindow.SetActive(false);
    }

    void OnClickTest(GameObject go) {
      
    }

    void OnConfirm(GameObject go) {
        viewObj.SetActive(false);
    }



    /// <summary>
    /// Calls Init once per frame until about three seconds of unscaled time have passed, so a zero
    /// time scale does not stretch the window.
    /// </summary>
    IEnumerator RegisterMultyTimes() {
        float times = 3; //3s内每帧循环
        while (times > 0) {
            times -= Time.unscaledDeltaTime;
            Init();
            yield return null;
        }
    }


    void Init() {
    }


    /// <summary>
    /// 检测到控制台log时调用.
    /// </summary>
    /// <param name="condition">具体内容.</param>
    /// <param name="stacktrace">堆栈内容</param>
    /// <param name="type">日志类型</param>
    void OnLogGet(string condition, string stacktrace, LogType type) {
        // Every message is appended, whatever its type. Only Error and Exception also fill the
        // detail labels and open the panel, so a later error replaces the one shown.
        logList.Add(condition);
        if (type == LogType.Error || type == LogType.Exception) {
            contentLb.text = condition;
            stackTraceLb.text = stacktrace;
            viewObj.SetActive(true);
        }
    }


}

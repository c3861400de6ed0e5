/*
 * Pauses and resumes play from two buttons: Start wires the Stop_btn and Continue_btn children to
 * StopGame and StartGame, which set Time.timeScale to 0 or 1 and swap the "Stop" and "Run" panels
 * through BBUIManage.Self.
 */
using UnityEngine;

public class BBUIStop : BBUIBase {
    private UIButton stopBtn; // 游戏暂停按钮
    private UIButton continueBtn; // 游戏继续按钮

    private void Awake() {
        Init();
    }

    private void Start() {
        // transform.Find returns null when the child is missing, so a renamed button fails here
        // with a NullReferenceException.
        stopBtn = transform.Find("Stop_btn").GetComponent<UIButton>();
        continueBtn = transform.Find("Continue_btn").GetComponent<UIButton>();

        stopBtn.onClick.Add(new EventDelegate(StopGame));
        continueBtn.onClick.Add(new EventDelegate(StartGame));
    }

    /// <summary>
    /// A timeScale of 0 also freezes Time.time and scaled deltaTime until StartGame restores it.
    /// </summary>
    private void StopGame() {
        // 游戏暂停
        Time.timeScale = 0;

        // 游戏暂停面板显示，运行面板消失
        BBUIManage.Self.showPanel("Stop");
        BBUIManage.Self.hidePanel("Run");


    }

    private void StartGame() {
        // 游戏继续
        Time.timeScale = 1;

        // 游戏运行面板显示，暂停面板消失
        BBUIManage.Self.showPanel("Run");
        BBUIManage.Self.hidePanel("Stop");
    }

}

/*
 * Start panel: time stays frozen until the start button is pressed, which resumes it and opens the
 * Choose panel.
 */
using UnityEngine;

public class BBUIStart : BBUIBase
{
    private UIButton start_btn;

    void Awake()
    {
        Init();
    }
    void Start()
    {
        start_btn = transform.Find("Start_btn").GetComponent<UIButton>();
        start_btn.onClick.Add(new EventDelegate(ShowRun));
        Time.timeScale = 0;
    }

    void ShowRun()
    {
        Time.timeScale = 1;

        BBUIManage.Self.showPanel("Choose");
        BBUIManage.Self.hidePanel("Start");
    }
}

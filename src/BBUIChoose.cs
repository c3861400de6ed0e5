/*
 * Lets the player pick one of six stand positions. Each of the six buttons becomes the selection
 * through ChangePosition, and Confirm moves the main camera to the matching StandPosition child,
 * restores normal time and swaps this panel for Run.
 */
using UnityEngine;

public class BBUIChoose : BBUIBase
{
    private UIButton pos1Btn;
    private UIButton pos2Btn;
    private UIButton pos3Btn;
    private UIButton pos4Btn;

    private UIButton pos5Btn;
    private UIButton pos6Btn;
    private UIButton confirmBtn;
    /// <summary>
    /// The selected button; it starts as the first, and ConfirmPos relies on its GameObject name.
    /// </summary>
    public UIButton curPos;

    private Transform pos1;
    private Transform pos2;
    private Transform pos3;
    private Transform pos4;

    private Transform pos5;
    private Transform pos6;

    void Awake()
    {
        Init();
    }
    void Start()
    {
        confirmBtn = transform.Find("Confirm_btn").GetComponent<UIButton>();
        confirmBtn.onClick.Add(new EventDelegate(ConfirmPos));

        pos1Btn = transform.Find("Plane/Choose_btn1").GetComponent<UIButton>();
        pos2Btn = transform.Find("Plane/Choose_btn2").GetComponent<UIButton>();
        pos3Btn = transform.Find("Plane/Choose_btn3").GetComponent<UIButton>();
        pos4Btn = transform.Find("Plane/Choose_btn4").GetComponent<UIButton>();
        pos5Btn = transform.Find("Plane/Choose_btn5").GetComponent<UIButton>();
        pos6Btn = transform.Find("Plane/Choose_btn6").GetComponent<UIButton>();

        // Each lambda passes its own button, so one handler serves all six.
        pos1Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos1Btn); }));
        pos2Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos2Btn); }));
        pos3Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos3Btn); }));
        pos4Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos4Btn); }));

        pos5Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos5Btn); }));
        pos6Btn.onClick.Add(new EventDelegate(() => { ChangePosition(pos6Btn); }));

        // The selection starts on the first button, but no sprite is set here, so its initial look
        // comes from the scene.
        curPos = pos1Btn;

        pos1 = transform.Find("StandPosition/Pos1");
        pos2 = transform.Find("StandPosition/Pos2");
        pos3 = transform.Find("StandPosition/Pos3");
        pos4 = transform.Find("StandPosition/Pos4");
        pos5 = transform.Find("StandPosition/Pos5");
        pos6 = transform.Find("StandPosition/Pos6");
    }

    /// <summary>
    /// Only the sprites of the old and new selection change; picking the current button does
    /// nothing.
    /// </summary>
    void ChangePosition(UIButton btn)
    {
        if (btn != curPos)
        {
            curPos.normalSprite = "pic_weixuanzhong";
            btn.normalSprite = "pic_xuanzhong";
            curPos = btn;
        }
    }

    /// <summary>
    /// Matches the button's name against Choose_btn1 to Choose_btn6, so a renamed button leaves the
    /// camera where it is; time is restored and the panels switch either way.
    /// </summary>
    void ConfirmPos()
    {
        if (curPos.name.Equals("Choose_btn1"))
        {
            Camera.main.transform.position = pos1.position;
        }

        if (curPos.name.Equals("Choose_btn2"))
        {
            Camera.main.transform.position = pos2.position;
        }

        if (curPos.name.Equals("Choose_btn3"))
        {
            Camera.main.transform.position = pos3.position;
        }

        if (curPos.name.Equals("Choose_btn4"))
        {
            Camera.main.transform.position = pos4.position;
        }

        if (curPos.name.Equals("Choose_btn5"))
        {
            Camera.main.transform.position = pos5.position;
        }

        if (curPos.name.Equals("Choose_btn6"))
        {
            Camera.main.transform.position = pos6.position;
        }

        Time.timeScale = 1;
        BBUIManage.Self.showPanel("Run");
        BBUIManage.Self.hidePanel("Choose");
    }
}

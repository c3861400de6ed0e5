// Basketball: BBUIManage's panels (Start, Choose, Run, Stop, Win, Lose), the controller that throws a ball
// from the camera where the finger taps, the hoop's CheckPoint trigger and a wall the taps aim at.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void Basketball()
    {
        Obj("UI", typeof(BBUIManage));
        Obj("UI/Start", typeof(UIPanel), typeof(BBUIStart));
        BBBtn("UI/Start/Start_btn");
        Obj("UI/Choose", typeof(UIPanel), typeof(BBUIChoose));
        BBBtn("UI/Choose/Confirm_btn");
        for (int i = 1; i <= 6; i++)
        {
            BBBtn("UI/Choose/Plane/Choose_btn" + i).GetComponent<UISprite>().spriteName = i == 1 ? "pic_xuanzhong" : "pic_weixuanzhong";
            // 1 to 3 behind the three-point line, 4 to 6 near the hoop at (0, 3, 10)
            Obj("UI/Choose/StandPosition/Pos" + i).transform.position = new Vector3(new[] { 0, -4, 4 }[(i - 1) % 3], 1.5f, i <= 3 ? -2 : 4);
        }
        string run = "UI/Run/Main/";
        Obj("UI/Run", typeof(UIPanel), typeof(BBUIRun));
        BBBtn(run + "Stop_btn");
        GameObject strength = Obj(run + "Strength", typeof(UISprite), typeof(UISlider));
        strength.GetComponent<UISprite>().width = 400;
        strength.GetComponent<UISlider>().value = 0.5f;
        Obj(run + "EndScore", typeof(UILabel)).GetComponent<UILabel>().text = "20";
        foreach (string s in new[] { "time1:pic_num6", "time2:pic_num0", "Score1:pic2_num0", "Score2:pic2_num0" })
            Obj(run + s.Split(':')[0], typeof(UISprite)).GetComponent<UISprite>().spriteName = s.Split(':')[1];
        // the bar's top edge follows the top of its frame (550 high) less 550: empty
        UISprite frame = Obj(run + "prograssBg", typeof(UISprite)).GetComponent<UISprite>();
        frame.height = 550;
        UISprite bar = Obj(run + "prograss", typeof(UISprite)).GetComponent<UISprite>();
        bar.height = 2;
        bar.transform.localPosition = new Vector3(0, -274, 0);
        bar.topAnchor.target = frame.transform;
        bar.topAnchor.relative = 1;
        bar.topAnchor.absolute = -550;
        Obj("UI/Stop", typeof(UIPanel), typeof(BBUIStop));
        BBBtn("UI/Stop/Stop_btn");
        BBBtn("UI/Stop/Continue_btn");
        Obj("UI/Win", typeof(UIPanel), typeof(BBUIWin));
        BBBtn("UI/Win/NextLevel_btn");
        Obj("UI/Lose", typeof(UIPanel), typeof(BBUILose));

        GameObject cam = Obj("Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 5, -10);

        // the ball: a template under an inactive parent, so only its copies fly
        Obj("Prefabs").SetActive(false);
        GameObject ball = Obj("Prefabs/BasketBall", typeof(Rigidbody), typeof(SphereCollider), typeof(BasketBallMove));
        ball.tag = "Ball";
        ball.GetComponent<SphereCollider>().radius = 0.12f;
        ball.GetComponent<BasketBallMove>().modify = 0.9f;
        Obj("BasketBallController", typeof(BasketBallController)).GetComponent<BasketBallController>().ball = ball;

        GameObject hoop = Obj("Hoop", typeof(BoxCollider), typeof(CheckPoint));
        hoop.transform.position = new Vector3(0, 3, 10);
        hoop.GetComponent<BoxCollider>().size = new Vector3(0.45f, 0.1f, 0.45f);
        hoop.GetComponent<BoxCollider>().isTrigger = true;
        GameObject wall = Obj("Wall", typeof(BoxCollider));
        wall.transform.position = new Vector3(0, 5, 11);
        wall.GetComponent<BoxCollider>().size = new Vector3(60, 20, 0.2f);
    }

    static GameObject BBBtn(string path) { return Obj(path, typeof(UISprite), typeof(UIButton)); }
}

// The tile puzzle: zUIManager with its start panel (zStartPlan) and run panel (zRunPlan) holding the hard
// board PlayGame (Cell0..19/l0..19) and the easy board PlayGameEasy (Cell0..11/l0..11, with its Animator,
// tweens and EVLENORPlayAnimator), the counters and panels; the UI camera; the Video object; treeMate.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void CymeNix()
    {
        const string ui = "zUIManager/zHYUI/", run = ui + "uigroup_02/";
        Obj("zUIManager", typeof(zUIManager));
        Obj(ui + "uigroup_01", typeof(UIPanel), typeof(zStartPlan));
        Obj(ui + "uigroup_01/start", typeof(UISprite));
        Obj(run.TrimEnd('/'), typeof(UIPanel), typeof(zRunPlan));
        CymeNixBoard(run + "PlayGame", 20);
        GameObject easy = CymeNixBoard(run + "PlayGameEasy", 12);
        easy.AddComponent<EVLENORPlayAnimator>();
        Animator animator = easy.AddComponent<Animator>();
        animator.AddState("Play", 2);
        animator.enabled = false;
        foreach (string p in new[] { "countDown", "start", "maskBG", "noteConut", "note", "GameTips", "GameOver/GOreturn", "GameRetrun/ChallengeLB", "GameRetrun/Greturn" })
            Obj(run + p, typeof(UISprite));
        foreach (string p in new[] { "GameCount/TimeCounter", "GameCount/counter", "GameRetrun/Gcounter" }) Obj(run + p, typeof(UILabel));
        Obj(run + "GameCount/TimeCounter").GetComponent<UILabel>().text = "120";
        Obj(run + "note").transform.localPosition = new Vector3(0, -500, 0);
        foreach (string p in new[] { "countDown", "start", "maskBG", "GameTips", "GameOver", "GameRetrun" }) Obj(run + p).SetActive(false);
        Obj("cymenixoUICamera", typeof(Camera), typeof(UICamera));
        Obj("Video").tag = "Video";
        Obj("treeMate", typeof(treeMate));
        for (int i = 0; i < 16; i++) Obj("treeMate/Cell" + i + "/" + i);
    }

    /// A board of n cells, each holding its own tile; it moves and shrinks (NGUI tweens, off till played).
    static GameObject CymeNixBoard(string path, int n)
    {
        GameObject board = Obj(path, typeof(TweenPosition), typeof(TweenScale));
        for (int i = 0; i < n; i++)
        {
            Obj(path + "/Cell" + i + "/l" + i, typeof(UISprite), typeof(knaPsankitem)).tag = "kinNapsItem";
            Obj(path + "/Cell" + i).transform.localPosition = new Vector3(i % 4 * 100, i / 4 * -100, 0);
        }
        TweenPosition move = board.GetComponent<TweenPosition>();
        move.to = new Vector3(0, 100, 0);
        TweenScale scale = board.GetComponent<TweenScale>();
        scale.to = new Vector3(0.8f, 0.8f, 1);
        move.enabled = scale.enabled = false;
        board.SetActive(false);
        return board;
    }
}

/*
 * Plays the CymeNix tile puzzle through HostRun and checks it through zUIManager.Self, panel
 * activity, labels and Time.timeScale. Dealt brings a run to a freshly dealt easy board, and Solve
 * puts the tiles home by drag-and-drop swaps. The score in zUIManager.Self.count starts at 2000
 * and loses 100 for each swap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The tile puzzle (CymeNix), loaded and driven through the host as `dotnet run --project example -- CymeNix` does.
public class CymeNixTests
{
    /// <summary>
    /// R is the play UI group, and E is the easy board inside it.
    /// </summary>
    const string R = "zUIManager/zHYUI/uigroup_02/", E = R + "PlayGameEasy/";
    static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
    static string Label(string path) { return Host.Find(R + path).GetComponent<UILabel>().text; }
    static int Count { get { return zUIManager.Self.count; } }

    /// Starts play and lets the easy board's animation end, which deals its tiles.
    static HostRun Dealt()
    {
        var run = new HostRun("CymeNix");
        // The 4.1 s wait covers the countdown; the host's anim event then ends the board's
        // animation, which deals the tiles.
        run.Run("frames 1", "click zUIManager/zHYUI/uigroup_01/start", "frames 1", "click " + R + "noteConut", "wait 4.1", "anim " + E + " Init");
        return run;
    }

    /// Drops each tile of the board onto the one sitting in its own cell.
    static void Solve(HostRun run, string board, int n)
    {
        Transform b = Host.Find(R + board).transform;
        for (int i = 0; i < n; i++)
        {
            // Tile li is looked for among all board children, inactive ones included, and dropped
            // onto the tile now in Cell i, which swaps the two. A tile already home is skipped. A
            // swap never disturbs earlier cells, because each of those holds its own tile, so one
            // pass solves the board.
            Transform cell = b.Find("Cell" + i), tile = b.GetComponentsInChildren<knaPsankitem>(true).First(k => k.gameObject.name == "l" + i).transform;
            if (tile.parent != cell) run.Run("drop " + R + board + "/" + tile.parent.name + "/l" + i + " " + R + board + "/Cell" + i + "/" + cell.GetChild(0).name);
        }
    }

    [Fact]
    public void CountdownDealSolveByDropsAndTheWinPanelWithItsScore()
    {
        var run = new HostRun("CymeNix");
        run.Run("frames 1", "click zUIManager/zHYUI/uigroup_01/start", "wait 2");
        // Start alone pauses time, and the countdown stays at pic_3 until the note is clicked.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("pic_3", Host.Find(R + "countDown").GetComponent<UISprite>().spriteName);
        run.Run("click " + R + "noteConut", "wait 2.1");
        // During the countdown the UI camera's rangeDistance is 9; once it ends, it is back to 10.
        Assert.Equal(9, Host.Find("cymenixoUICamera").GetComponent<UICamera>().rangeDistance);
        Assert.Equal("pic_1", Host.Find(R + "countDown").GetComponent<UISprite>().spriteName);
        Assert.Equal("Play", Host.Find(E).GetComponent<Animator>().currentState);
        run.Run("wait 2");
        Assert.False(Shown(R + "maskBG") || Shown(R + "countDown"));
        Assert.Equal(10, Host.Find("cymenixoUICamera").GetComponent<UICamera>().rangeDistance);
        run.Run("anim " + E + " Init");
        // A fresh deal is unsolved, with l0 starting in Cell8.
        Assert.False(zUIManager.Self.ContrastPostionEasy(false));
        Assert.Equal("Cell8", Host.Find(E + "Cell8/l0").transform.parent.name);
        foreach (knaPsankitem k in Host.Find(E).GetComponentsInChildren<knaPsankitem>()) k.isFullScreen = true;
        Host.Find("Video").SetActive(false);
        Solve(run, "PlayGameEasy", 12);
        Assert.True(Host.Find("Video").activeSelf);   // a video piece in place shows the hidden Video
        // 1100 is 2000 less nine swaps at 100 each.
        Assert.Equal(1100, Count);
        // The frame after the win stops time. 1.1 s later the board is shrunk to 0.8 and GameTips
        // shows; 2.1 s after that the full-screen movie plays and GameRetrun replaces the tips.
        run.Run("frames 1");
        Assert.Equal(0, Time.timeScale);
        run.Run("wait 1.1");
        Assert.Equal(new Vector3(0.8f, 0.8f, 1), Host.Find(E).transform.localScale);
        Assert.True(Shown(R + "GameTips"));
        Assert.Contains("Handheld.PlayFullScreenMovie EVLENOR.mp4", run.Run("wait 2.1"));
        Assert.True(Shown(R + "GameRetrun") && !Shown(R + "GameTips"));
        Assert.Equal("117", Label("GameCount/TimeCounter"));
        Assert.Equal("2270", Label("GameRetrun/Gcounter"));
    }

    [Fact]
    public void ChallengeShowsTheShuffledHardBoardThenTheClockRunsOutAndReturnReloads()
    {
        var run = Dealt();
        Solve(run, "PlayGameEasy", 12);
        run.Run("wait 3.5", "click " + R + "GameRetrun/ChallengeLB", "frames 1");
        Assert.True(Shown(R + "PlayGame") && !Shown(E) && !Shown(R + "GameRetrun"));
        Assert.False(zUIManager.Self.ContrastPostion(false));
        // The hard board's clock outlasts 100 s and has run out by 120 s, which shows GameOver and
        // stops time.
        run.Run("wait 100");
        Assert.False(Shown(R + "GameOver"));
        run.Run("wait 20");
        Assert.Equal("0", Label("GameCount/TimeCounter"));
        Assert.True(Shown(R + "GameOver"));
        Assert.Equal(0, Time.timeScale);
        // Returning reloads the scene to the first UI group, with the score back at 2000.
        run.Run("click " + R + "GameOver/GOreturn", "frames 2");
        Assert.True(Shown("zUIManager/zHYUI/uigroup_01") && !Shown(R.TrimEnd('/')));
        Assert.Equal(2000, Count);
    }

    [Fact]
    public void ASwapCostsAHundredAndAnyOtherDropSnapsBack()
    {
        var run = Dealt();
        // Dropping l0 from Cell8 onto l1 in Cell0 swaps them and costs 100, and both tiles end at
        // their cell's origin.
        run.Run("drop " + E + "Cell8/l0 " + E + "Cell0/l1");
        Assert.Equal(1900, Count);
        Assert.Equal("Cell0", Host.Find(E + "Cell0/l0").transform.parent.name);
        Assert.Equal(Vector3.zero, Host.Find(E + "Cell8/l1").transform.localPosition);
        // A drop onto anything that is not a tile logs nothing from the host, costs nothing and
        // snaps the tile back.
        Assert.DoesNotContain("[host]", run.Run("drop " + E + "Cell0/l0 " + R + "note"));
        Assert.Equal(1900, Count);
        Assert.Equal(Vector3.zero, Host.Find(E + "Cell0/l0").transform.localPosition);
        // Twenty more swaps trade l1 and l0 back and forth between Cell8 and Cell0; 1900 less 2000
        // would be -100, so the score stops at 0.
        for (int i = 0; i < 20; i++) run.Run("drop " + E + "Cell" + (8 - i % 2 * 8) + "/l1 " + E + "Cell" + (i % 2 * 8) + "/l0");
        Assert.Equal(0, Count);
    }

    [Fact]
    public void HardBoardHomeEndsTheChallengeAndTreeMateKnowsItsPieces()
    {
        var run = Dealt();
        Solve(run, "PlayGameEasy", 12);
        run.Run("wait 3.5", "click " + R + "GameRetrun/ChallengeLB", "frames 1");
        // Each click on Challenge deals a new hard board, and solving each one shows GameRetrun
        // again.
        Solve(run, "PlayGame", 20);
        Assert.True(zUIManager.Self.ContrastPostion(false));
        run.Run("frames 1");
        Assert.Equal(0, Time.timeScale);
        run.Run("wait 1.1");
        Assert.True(Shown(R + "GameRetrun"));
        run.Run("frames 2");
        Assert.Single(Host.Find(R + "PlayGame").GetComponent<TweenScale>().onFinished);   // the win is played once, not every frame
        run.Run("click " + R + "GameRetrun/ChallengeLB", "frames 1");
        Assert.False(Shown(R + "GameRetrun"));
        Solve(run, "PlayGame", 20);
        run.Run("frames 2");
        Assert.True(Shown(R + "GameRetrun"));   // and once again for the next hard board
        // treeMate's check passes with its pieces in place and fails once piece 3 is moved into
        // Cell4.
        Assert.True(treeMate.Self.ContrastPostion(false));
        Host.Find("treeMate/Cell3/3").transform.parent = Host.Find("treeMate/Cell4").transform;
        Assert.False(treeMate.Self.ContrastPostion(true));
    }
}

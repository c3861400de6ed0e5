/*
 * Plays the maze scene through HostRun with axis, touch, click and wait commands. It reads the
 * player transform, UI objects, the chest material and the four clock digits on
 * migong_UIController. Tests walk set routes to pick up papers, open the box, hit spikes or reach
 * the exit, and time the minimap, walls, die screen and win screen. Others check the clock's carry
 * and pause, how axes and a held finger move the player, and that restart passes through
 * LoadingGame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The maze (migong), loaded and driven through the host as `dotnet run --project example -- migong` does.
public class MigongTests
{
    static migong_UIController Ui { get { return Host.Find("UIRoot").GetComponent<migong_UIController>(); } }
    static bool Shown(string path) { return Host.Find(path).activeSelf; }
    static float Z { get { return Host.Find("Player").transform.position.z; } }
    static float ChestAlpha { get { return Host.Find("Maze/Chest").GetComponent<MeshRenderer>().sharedMaterial.color.a; } }
    static string Clock
    {
        // The four digit sprites in order: minute tens, minute units, second tens, second units.
        get { return string.Join(" ", new[] { Ui.num1_sprite, Ui.num2_sprite, Ui.num3_sprite, Ui.num4_sprite }.Select(s => s.spriteName)); }
    }

    [Fact]
    public void PapersMapBoxAndExitWinWithTheTime()
    {
        var run = new HostRun("migong");
        // Walking forward 1.7 s after Start collects both papers without any error log.
        Assert.DoesNotContain("[error]", run.Run("click UIRoot/StartUI/Start", "axis Vertical 1", "wait 1.7", "axis Vertical 0"));
        Assert.True(Shown("UIRoot/MainUI/Item1/Paper") && Shown("UIRoot/MainUI/Item2/Paper"));
        run.Run("click UIRoot/MainUI/Item1", "frames 1");
        Assert.True(Shown("UIRoot/MiniMap"));
        Assert.False(Shown("UIRoot/MainUI/Item1/Paper"));
        // Walking 1.3 s more reaches the box: the walls hide and the chest fades to alpha 0.3 for
        // about 10 s, then both come back.
        run.Run("axis Vertical 1", "wait 1.3", "axis Vertical 0");
        Assert.False(Shown("Maze/Wall1") || Shown("Maze/Wall2"));
        Assert.Equal(0.3f, ChestAlpha, 3);
        run.Run("wait 10");
        Assert.True(Shown("Maze/Wall1") && Shown("Maze/Wall2"));
        Assert.Equal(1f, ChestAlpha, 3);
        Assert.True(Shown("UIRoot/MiniMap"));
        // The minimap, on since Item1 was used, is still showing 11.3 s later and is gone by 20.5
        // s.
        run.Run("wait 9.2");
        Assert.False(Shown("UIRoot/MiniMap"));
        run.Run("axis Vertical 1", "wait 2");
        Assert.True(Shown("UIRoot/WinUI"));
        Assert.False(Shown("UIRoot/MainUI"));
        Assert.Equal("00分23秒", Ui.winTime.text);
        // bgm is filtered out, so the list holds only the two pickups, the box and the win, in the
        // order reached.
        Assert.Equal(new[] { "paper", "paper", "box", "win" }, AudioSource.played.Where(n => n != "bgm"));
    }

    [Fact]
    public void AxesMoveTheWorldWayAndAStillFingerMovesTwice()
    {
        var run = new HostRun("migong");
        run.Run("click UIRoot/StartUI/Start", "axis Horizontal -1", "frames 15", "axis Horizontal 0");
        // 15 frames at 2/30 each give -1, so a negative horizontal axis moves the player along
        // world -x.
        Assert.Equal(-1f, Host.Find("Player").transform.position.x, 3);
        // the first frame of a touch only SimpleMove moves; once still, TouchMove adds as much again
        run.Run("touch 640 360", "frames 1");
        Assert.Equal(2 / 30f, Z, 3);
        run.Run("frames 15");
        // After the first frame, each of the 15 frames adds 2/30 from SimpleMove and 2/30 from
        // TouchMove, so z is 2/30 + 60/30.
        Assert.Equal(2 / 30f + 15 * 4 / 30f, Z, 3);
        // turned, with the detector turned too, the still finger still moves the player along its facing
        run.Run("release", "rotate Camera 0 90 0", "rotate FingerGestures 0 90 0", "frames 1", "move Player 0 0 0", "touch 640 360", "frames 16");
        Assert.Equal(0, Z, 3);
        // 16 frames of SimpleMove plus 15 of TouchMove, at 2/30 each, now run along x: 62/30 in
        // all, with z still 0.
        Assert.Equal(16 * 2 / 30f + 15 * 2 / 30f, Host.Find("Player").transform.position.x, 3);
    }

    [Fact]
    public void ClockShowsTheSecondBeforeAndCarries()
    {
        var run = new HostRun("migong");
        run.Run("click UIRoot/StartUI/Start", "frames 1");
        // Sets the clock to 09:59. One second later the values read 1,0,0,0, because each 9
        // carries and the second tens wrap after 5. The sprites still show the digits from before
        // the tick.
        Ui.num2 = 9; Ui.num3 = 5; Ui.num4 = 9;
        run.Run("wait 1.05");
        Assert.Equal("pic_0 pic_9 pic_5 pic_9", Clock);
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Ui.num1, Ui.num2, Ui.num3, Ui.num4 });
    }

    [Fact]
    public void TimeStopsWhileTheStartOrStopUIShows()
    {
        var run = new HostRun("migong");
        // Before Start, the axis moves nothing and the clock stays at zero.
        run.Run("axis Vertical 1", "frames 1");
        float z = Z;
        run.Run("wait 2");
        Assert.Equal(0, Ui.num4);
        Assert.Equal(z, Z);
        // 1.1 s after Start the second units read 1. Stop then freezes both the clock and the
        // player, and Continue resumes both.
        run.Run("click UIRoot/StartUI/Start", "wait 1.1", "click UIRoot/MainUI/Stop", "frames 1");
        z = Z;
        run.Run("wait 3");
        Assert.Equal(1, Ui.num4);
        Assert.Equal(z, Z);
        run.Run("click UIRoot/StopUI/Continue", "wait 1.1");
        Assert.Equal(2, Ui.num4);
        Assert.True(Z > z);
    }

    [Fact]
    public void APaperPickedAfterTheFirstWasUsedShowsAsTheFirst()
    {
        var run = new HostRun("migong");
        // The first paper is used before the second is picked up, so the second shows in the Item1
        // slot and its maze object is gone.
        run.Run("click UIRoot/StartUI/Start", "axis Vertical 1", "wait 0.7", "axis Vertical 0", "click UIRoot/MainUI/Item1",
            "click UIRoot/MainUI/Item2", "axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.True(Shown("UIRoot/MainUI/Item1/Paper"));
        Assert.False(Shown("UIRoot/MainUI/Item2/Paper"));
        Assert.False(Shown("Maze/Paper2"));
    }

    [Fact]
    public void SpikesSquashThenTheDieUIShowsHalfASecondLaterAndStopsTheClock()
    {
        var run = new HostRun("migong");
        // Using Item1 and then walking right for 1.2 s lands on the spikes: the player is squashed
        // to half height and the fail sound plays.
        run.Run("click UIRoot/StartUI/Start", "axis Vertical 1", "wait 0.7", "axis Vertical 0", "click UIRoot/MainUI/Item1",
            "axis Horizontal 1", "wait 1.2", "axis Horizontal 0");
        Assert.Equal(new Vector3(1, 0.5f, 1), Host.Find("Player").transform.localScale);
        Assert.Equal("fail", AudioSource.played.Last());
        Assert.False(Shown("UIRoot/DieUI"));
        run.Run("wait 0.5");
        Assert.True(Shown("UIRoot/DieUI"));
        Assert.False(Shown("UIRoot/MainUI") || Shown("UIRoot/MiniMap"));
        // The die screen freezes the clock, so the second units read here are unchanged 2 s later.
        int seconds = Ui.num4;
        run.Run("wait 2");
        Assert.Equal(seconds, Ui.num4);
    }

    [Fact]
    public void RestartGoesThroughLoadingGameToAFreshMaze()
    {
        Environment.SetEnvironmentVariable("ASSET_SERVER_URL", "http://127.0.0.1:8731"); // the stand-in server's address, not served here
        // Re-runs AssetUpdateManager's static initializer so that it reads the environment
        // variable just set.
        typeof(AssetUpdateManager).TypeInitializer.Invoke(null, null);
        var run = new HostRun("Launcher");
        run.Host.Load("migong"); // as LoadingIOS loads a scene the server doesn't list
        // The player is placed at (3, 0, 1), and a second later Restart on the die screen is
        // clicked; the next frame's active scene is LoadingGame.
        run.Run("click UIRoot/StartUI/Start", "frames 1", "move Player 3 0 1", "wait 1", "click UIRoot/DieUI/Restart", "frames 1");
        Assert.Equal("LoadingGame", SceneManager.GetActiveScene().name);
        // Three frames later the maze is loaded afresh, with the start screen showing, a full-size
        // player and a paper pickup that works.
        run.Run("frames 3");
        Assert.Equal("migong", SceneManager.GetActiveScene().name);
        Assert.True(Shown("UIRoot/StartUI"));
        Assert.False(Shown("UIRoot/DieUI"));
        Assert.Equal(Vector3.one, Host.Find("Player").transform.localScale);
        run.Run("click UIRoot/StartUI/Start", "axis Vertical 1", "wait 0.7");
        Assert.True(Shown("UIRoot/MainUI/Item1/Paper"));
        // The static instance points at the newly loaded controller.
        Assert.Equal(Ui, migong_UIController.instance);
    }
}

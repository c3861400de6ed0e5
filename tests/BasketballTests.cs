/*
 * Plays the Basketball scene through HostRun clicks, touches and waits, and reads results from UI
 * sprite names, panel activity and the thrown ball's clone. Play brings a run to the Run panel
 * from a chosen stand position. Ball throws once so that a clone exists, then places it by hand,
 * so scoring through the hoop's CheckPoint can be tested without aiming.
 */
using UnityEngine;
using Xunit;

/// The Basketball scene: start, choose a stand position, tap to throw, score through the hoop's CheckPoint,
/// win a level, lose on time.
public class BasketballTests
{
    static string Sprite(string path) { return Host.Find(path).GetComponent<UISprite>().spriteName; }
    static bool Shown(string panel) { return Host.Find("UI/" + panel).activeSelf; }

    static HostRun Play(int position)
    {
        var run = new HostRun("Basketball");
        run.Run("frames 2", "click UI/Start/Start_btn", "frames 1", "click UI/Choose/Plane/Choose_btn" + position,
            "click UI/Choose/Confirm_btn", "frames 1");
        return run;
    }

    /// Throws a ball, then puts it at height y over the hoop's middle, moving up at vy.
    static void Ball(HostRun run, float y, float vy)
    {
        // The centre tap must come first: it spawns the BasketBall(Clone) that is then found and
        // moved.
        run.Run("touch 640 360", "frames 1", "release", "frames 1");
        GameObject ball = Host.Find("BasketBall(Clone)");
        ball.transform.position = new Vector3(0, y, 10);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(0, vy, 0);
    }

    [Fact]
    public void TapThrowsTowardTheRayAndScoresThroughTheHoop()
    {
        var run = new HostRun("Basketball");
        run.Run("frames 2", "touch 640 480", "frames 1", "release");
        Assert.DoesNotContain("(Clone)", run.Run("tree")); // the start panel stops time
        // Choosing 4 and then 1 leaves only the last choice marked as selected.
        run.Run("click UI/Start/Start_btn", "frames 1", "click UI/Choose/Plane/Choose_btn4", "click UI/Choose/Plane/Choose_btn1");
        Assert.Equal("pic_xuanzhong", Sprite("UI/Choose/Plane/Choose_btn1"));
        Assert.Equal("pic_weixuanzhong", Sprite("UI/Choose/Plane/Choose_btn4"));
        run.Run("click UI/Choose/Confirm_btn", "frames 1");
        Assert.True(Shown("Run"));
        // Stand position 1 puts the camera at (0, 1.5, -2).
        Assert.Equal(new Vector3(0, 1.5f, -2), Host.Find("Camera").transform.position);

        run.Run("touch 640 360", "frames 1", "release", "wait 2"); // flat: under the rim
        Assert.Equal("pic2_num0", Sprite("UI/Run/Main/Score2"));
        // Aiming at y = 480 goes in and scores 3 from position 1.
        run.Run("touch 640 480", "frames 1", "release", "wait 2");
        Assert.Equal("pic2_num3", Sprite("UI/Run/Main/Score2"));
        // The bar height is truncated to an int, so 82.5 becomes 82.
        Assert.Equal(82, Host.Find("UI/Run/Main/prograss").GetComponent<UISprite>().height); // 550 * 3 / 20
        // The second ball was thrown about 2 s after the first, so 2 + 8.5 s later both are past
        // their 10 s.
        run.Run("wait 8.5");
        Assert.DoesNotContain("(Clone)", run.Run("tree")); // each ball clears itself after 10 s
    }

    [Fact]
    public void StrengthIsHeldToItsRangeAndSetsTheSpeed()
    {
        var run = Play(1);
        // Dragging the Strength slider far either way holds moveSpeed at its ends, 36 and 4.
        run.Run("drag UI/Run/Main/Strength 1000 0");
        Assert.Equal(36, Host.Find("BasketBallController").GetComponent<BasketBallController>().moveSpeed, 3);
        run.Run("drag UI/Run/Main/Strength -1000 0");
        Assert.Equal(4, Host.Find("BasketBallController").GetComponent<BasketBallController>().moveSpeed, 3);
    }

    [Theory]
    [InlineData(3, "pic2_num3")]
    [InlineData(6, "pic2_num2")]
    public void BallDroppingThroughTheHoopScoresByPosition(int position, string score)
    {
        var run = Play(position);
        // Dropped from 3.5 with no speed, the ball falls through the hoop, scoring 3 from position
        // 3 and 2 from position 6.
        Ball(run, 3.5f, 0);
        run.Run("wait 1");
        Assert.Equal(score, Sprite("UI/Run/Main/Score2"));
    }

    [Fact]
    public void BallRisingThroughTheHoopScoresNothing()
    {
        var run = Play(1);
        // Starting under the hoop at 2.5 and rising at 6, the ball passes up through it and is
        // above 3.5 after 0.4 s, yet scores nothing.
        Ball(run, 2.5f, 6);
        run.Run("wait 0.4");
        Assert.True(Host.Find("BasketBall(Clone)").transform.position.y > 3.5f);
        Assert.Equal("pic2_num0", Sprite("UI/Run/Main/Score2"));
    }

    [Fact]
    public void WinNeedsWinLinePlusLevelTimesWinRate()
    {
        var run = Play(1);
        BBUIRun ui = Host.Find("UI/Run").GetComponent<BBUIRun>();
        run.Run("touch 640 360", "frames 1", "release", "frames 1");
        // Six shots make 18, short of the first level's target of 20.
        for (int i = 0; i < 6; i++) ui.AddScore(3);
        Assert.False(Shown("Win"));
        ui.AddScore(3); // 21 >= 20 + 0 * 20
        Assert.True(Shown("Win"));
        // Winning stops time.
        Assert.Equal(0, Time.timeScale);

        // Next level returns to Choose with the target at 40, the score and progress bar reset and
        // all balls cleared.
        run.Run("frames 1", "click UI/Win/NextLevel_btn", "frames 1");
        Assert.True(Shown("Choose"));
        Assert.Equal("40", Host.Find("UI/Run/Main/EndScore").GetComponent<UILabel>().text);
        Assert.Equal("pic2_num0", Sprite("UI/Run/Main/Score1"));
        Assert.Equal(-550, Host.Find("UI/Run/Main/prograss").GetComponent<UISprite>().topAnchor.absolute);
        Assert.DoesNotContain("(Clone)", run.Run("tree"));
        run.Run("click UI/Choose/Confirm_btn", "frames 1");
        // Thirteen shots make 39 in level 2; the fourteenth makes 42 and wins.
        for (int i = 0; i < 13; i++) ui.AddScore(3);
        Assert.False(Shown("Win")); // 39 < 20 + 1 * 20
        ui.AddScore(3);
        Assert.True(Shown("Win"));
    }

    [Fact]
    public void TimerStopsWhilePausedAndLosesAtZero()
    {
        var run = Play(1);
        // The 70 s spent on the Stop panel take nothing off the clock.
        run.Run("click UI/Run/Main/Stop_btn", "wait 70");
        Assert.True(Shown("Stop"));
        Assert.False(Shown("Lose"));
        // After Continue, the clock still runs at 58 s and has run out by 64 s: Lose replaces Run,
        // and both time digits show zero.
        run.Run("click UI/Stop/Continue_btn", "wait 58");
        Assert.False(Shown("Lose"));
        run.Run("wait 6");
        Assert.True(Shown("Lose"));
        Assert.False(Shown("Run"));
        Assert.Equal("pic_num0", Sprite("UI/Run/Main/time1"));
        Assert.Equal("pic_num0", Sprite("UI/Run/Main/time2"));
    }
}

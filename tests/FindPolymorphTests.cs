/*
 * Drives the polymorph scene through HostRun with a pointer press on Guldan or a click on the cast
 * bar. It then checks Guldan's playing animations, which effect objects are active, AudioSource
 * state and the log text each Run returns. The anger tests follow one press through precast,
 * shake, finish, castoff and Idle by elapsed time. The sheep tests follow the cast bar's fill and
 * time label up to the swap to Sheep. The refresh and mute tests check that these reset or fall
 * silent without leaving errors or stray effects.
 */
using UnityEngine;
using Xunit;

/// The polymorph spell (FindPolymorph): a mouse press at the screen's centre hits Guldan; the sheep icon
/// starts the 1.5 s cast; precast lasts 3.5 s, castoff 1.2 s.
public class FindPolymorphTests
{
    /// <summary>
    /// The bar's UISprite fill and the time label show how far the sheep cast has got; Active also
    /// uses the label path to see it hidden.
    /// </summary>
    const string Bar = "UI Root/MagicCastBkg/MagicCastBar", Label = "UI Root/MagicCastBkg/MagicCastTime";
    static HostRun Load() { var run = new HostRun("FindPolymorph"); run.Run("frames 2"); return run; }
    /// <summary>
    /// Joins the names of all clips playing on Guldan's Animation, so a single clip reads as its
    /// bare name, e.g. "precast".
    /// </summary>
    static string Playing() { return string.Join(",", Host.Find("Guldan").GetComponent<Animation>().playing); }
    /// <summary>
    /// A lookup that throws ArgumentException counts as inactive, so paths that may not resolve can
    /// still be asserted on.
    /// </summary>
    static bool Active(string path) { try { return Host.Find(path).activeSelf; } catch (System.ArgumentException) { return false; } }
    static AudioSource Audio(string path) { return Host.Find(path).GetComponent<AudioSource>(); }
    /// <summary>
    /// ClickGuldan only places the pointer; Down and Up press and release it, with a frame between
    /// so the press is seen.
    /// </summary>
    const string ClickBar = "click \"" + Bar + "\"", ClickGuldan = "mouse 640 360", Down = "mousedown", Up = "mouseup";

    [Fact]
    public void AngerCastShakesThenFinishesOnlyAfterPrecastBackToIdle()
    {
        HostRun run = Load();
        Assert.Equal("Idle", Playing());
        Assert.True(Active("SpiritSiphonEffect"));
        // Run returns the log of the step, so Contains checks that the anger message was written
        // during that press.
        Assert.Contains("Guldan Anger", run.Run(ClickGuldan, Down, "frames 1", Up));
        Assert.Equal("precast", Playing());
        Assert.True(Audio("Guldan").isPlaying);
        Assert.True(Active("AngerEffect"));
        Assert.False(Active("SpiritSiphonEffect"));
        run.Run("wait 2.6");
        Assert.DoesNotContain("anger_shake", AudioSource.played);
        // 2.7 s on, the sound and the shake; precast runs on past them: the anger is not finished yet
        run.Run("wait 0.6");
        Assert.Contains("anger_shake", AudioSource.played);
        Assert.NotEqual(Vector3.zero, Host.Find("camTexture").transform.localPosition);
        Assert.Equal("precast", Playing());
        Assert.True(Active("AngerEffect"));
        // The finish message arrives only about 3.6 s after the press, past the 3.5 s precast, and
        // the effects swap back: AngerEffect off, the siphon on.
        Assert.Contains("Guldan Anger Finish!", run.Run("wait 0.4"));
        Assert.Equal("castoff", Playing());
        Assert.False(Active("AngerEffect"));
        Assert.True(Active("SpiritSiphonEffect"));
        // The 1.2 s castoff has ended 1.3 s later and Guldan is Idle.
        run.Run("wait 1.3");
        Assert.Equal("Idle", Playing());
        Assert.True(Active("SpiritSiphonEffect"));
    }

    [Fact]
    public void ASecondClickRestartsPrecastAndPutsOffTheFinish()
    {
        HostRun run = Load();
        // The second press comes 2 s after the first and restarts precast. 3.3 s after it there is
        // no finish yet; by 3.6 s, past its own 3.5 s, the finish arrives.
        run.Run(ClickGuldan, Down, "frames 1", Up, "wait 2", Down, "frames 1", Up, "wait 2");
        Assert.Equal("precast", Playing());
        Assert.DoesNotContain("Finish", run.Run("wait 1.3"));
        Assert.Contains("Guldan Anger Finish!", run.Run("wait 0.3"));
    }

    [Fact]
    public void SheepCastCountsDownThenTurnsGuldanIntoABleatingSheep()
    {
        HostRun run = Load();
        run.Run(ClickBar, "frames 27");
        Assert.True(Active("PolymorphEffect"));
        Assert.Contains("polymorph", AudioSource.played);
        // After 0.9 s of the 1.5 s cast, 0.6 s are left, and the fill shows the part left: 0.6 /
        // 1.5 = 0.4.
        Assert.Equal(0.4f, Host.Find(Bar).GetComponent<UISprite>().fillAmount, 2);
        Assert.Equal("0.6s", Host.Find(Label).GetComponent<UILabel>().text);
        // 0.7 s more passes the end of the cast: Guldan, the effect and the label go, and Sheep
        // shows.
        Assert.Contains("Sheep come out----002", run.Run("wait 0.7"));
        Assert.False(Active("Guldan"));
        Assert.False(Active("PolymorphEffect"));
        Assert.False(Active(Label));
        Assert.True(Active("Sheep"));
        Assert.True(Active("FX_bianyang"));
        Assert.Equal(1, Host.Find(Bar).GetComponent<UISprite>().fillAmount);
        Assert.DoesNotContain("baa", AudioSource.played);
        // The sheep's first bleat is due about 8 s after it appears, matching the randomSoundTime
        // of 8 that refresh restores.
        run.Run("wait 8.1");
        Assert.Contains("baa", AudioSource.played);
    }

    [Fact]
    public void RefreshBringsGuldanBackAndANewCastCountsFromTheStart()
    {
        HostRun run = Load();
        // 4.6 s after the cast click the sheep is out, so the refresh here has a sheep to turn
        // back.
        run.Run(ClickBar, "wait 4.6", "send FindSceneManager OnRefreshBtnClick", "frames 1");
        Assert.True(Active("Guldan"));
        Assert.False(Active("Sheep"));
        Assert.True(Active("SpiritSiphonEffect"));
        Assert.Equal("Idle", Playing());
        Assert.Equal(8f, Host.Find("Sheep").GetComponent<AnimalStatus>().randomSoundTime);
        // A new cast again shows 0.6s after 27 frames, so the countdown restarts from the full 1.5
        // s.
        run.Run(ClickBar, "frames 27");
        Assert.Equal("0.6s", Host.Find(Label).GetComponent<UILabel>().text);
    }

    [Fact]
    public void MuteSilencesMusicGuldanAndTheAngerSoundUntilTheSwitchTurnsItBack()
    {
        HostRun run = Load();
        // Space mutes the music and Guldan's source.
        run.Run("key Space", "frames 1");
        Assert.False(Audio("Main Camera").enabled);
        Assert.False(Audio("Guldan").enabled);
        run.Run(ClickGuldan, Down, "frames 1", Up, "wait 3");
        Assert.DoesNotContain("anger_shake", AudioSource.played);
        Assert.DoesNotContain("guldan_anger", AudioSource.played);
        // Muting keeps the anger sequence running: the camera still shakes, and only the sounds
        // are skipped.
        Assert.NotEqual(Vector3.zero, Host.Find("camTexture").transform.localPosition);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick", "frames 1");
        Assert.True(Audio("Main Camera").isPlaying);
        Assert.True(Audio("Guldan").enabled);
    }

    [Fact]
    public void MuteReachesTheSiphonAndAnAngerCutShortOrTappedAgainLeavesNothingBehind()
    {
        HostRun run = Load();
        // Two Space presses show mute reaching the siphon's AudioSource and the second press
        // turning it back on.
        run.Run("key Space", "frames 2");
        Assert.False(Audio("SpiritSiphonEffect").enabled);
        run.Run("key Space", "frames 2");
        Assert.True(Audio("SpiritSiphonEffect").enabled);
        // the sheep cast, then a refresh, end the anger before its shake is due
        string log = run.Run(ClickGuldan, Down, "frames 1", Up, ClickBar, "wait 3");
        Assert.Contains("Sheep come out----002", log);
        // Refreshes and presses are mixed mid-cast, and all logs are kept together so a single
        // check finds any exception they raise.
        log += run.Run("send FindSceneManager OnRefreshBtnClick", Down, "frames 1", Up, "wait 1", "send FindSceneManager OnRefreshBtnClick", "wait 2");
        Assert.DoesNotContain("Exception", log);
        // Two presses a second apart and then 4 s put the finish past its restarted precast, so
        // castoff is playing and AngerEffect is already off.
        run.Run(Down, "frames 1", Up, "wait 1", Down, "frames 1", Up, "wait 4");
        Assert.Equal("castoff", Playing());
        Assert.False(Active("AngerEffect"));
    }
}

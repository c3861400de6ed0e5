/*
 * Drives two scenes through HostRun command scripts and checks scene objects, animator flags,
 * particles, materials and the shared AudioSource.played log after each step. The tale tests tap
 * the water and then fire the big lobster's animation events by hand, in the order water, anim,
 * talk, boom. Waits then time the effects that follow. The photo tests select a lobster with a
 * tap, then move, turn and zoom it with drags and two-finger pinches. Each test builds its own
 * HostRun on the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The lobster tale (ScanLongXiaJie: the water at screen 640,360, the plate at 827,360) and the lobster photo
/// (FindLongXiaJie: LongXiaOne at 515,360, LongXiaTwo at 765,360, nothing at 640,600), played through the host.
public class LongXiaTests
{
    /// <summary>
    /// Big is prefixed to an event name to form the command that fires that animation event on the
    /// big lobster; O prefixes the paths of the scene's objects.
    /// </summary>
    const string Big = "anim Root/OBJ/dalongxai ", O = "Root/OBJ/";
    static bool Active(string path) { return Host.Find(path).activeSelf; }
    /// <summary>
    /// Joins the played sound names in order, so one assertion checks both which sounds played and
    /// their sequence.
    /// </summary>
    static string Sounds { get { return string.Join(" ", AudioSource.played); } }

    /// The tale's scene, with the sounds that play on its loading forgotten.
    static HostRun Tale()
    {
        var run = new HostRun("ScanLongXiaJie");
        // The log is cleared after the scene is built, so it holds only sounds caused by the
        // test's own steps.
        AudioSource.played.Clear();
        return run;
    }

    /// Clicks the water and runs the big lobster's events up to the boom.
    static HostRun Boomed()
    {
        var run = Tale();
        // Two frames let the scene start before the tap. The one-second wait sits between the talk
        // and boom events, and the last frame lets the boom be handled.
        run.Run("frames 2", "touch 640 360", "frames 1", "release", "frames 2", Big + "RunWaterAction", Big + "RunAnimAction",
            Big + "RunTalkAction", "wait 1", Big + "RunBoomAction", "frames 1");
        return run;
    }

    [Fact]
    public void TheTaleRunsFromTheWaterClickToTheDraggablePlate()
    {
        var run = Tale();
        run.Run("frames 2", "touch 640 360", "frames 1", "release", "frames 2");
        Assert.True(Active(O + "dalongxai") && Host.Find(O + "dalongxai").GetComponent<Animator>().GetBool("Trigger0"));
        run.Run(Big + "RunWaterAction", Big + "RunAnimAction", "frames 1");
        Assert.True(Host.Find("Clone_waterEf").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Active(O + "StandingArea") && !Active(O + "GateHead") && !Active(O + "Water"));
        run.Run(Big + "RunTalkAction", "wait 0.6");
        // The first text is at full scale 0.6 s after the talk event; 3.6 s later (4.2 s in all)
        // its x scale is back to 0.
        Assert.Equal(Vector3.one, Host.Find("Root/EFFECT/pic_text01").transform.localScale);
        Assert.True(Active(O + "Panzi"));
        run.Run("wait 3.6");
        Assert.Equal(0, Host.Find("Root/EFFECT/pic_text01").transform.localScale.x, 3);
        run.Run(Big + "RunBoomAction", "wait 3.1");
        // TheBoomWaitsThreeSecondsOnTheFixedStep pins this switch between 2.9 s and 3.05 s after
        // the boom.
        Assert.True(Active("Clone_boomEf") && Active(O + "LittleLobster") && Active(O + "LittleLobster_1") && Active("Root/EFFECT/FX_hit"));
        Assert.False(Active(O + "dalongxai"));
        run.Run("wait 2.1");
        // At 5.2 s after the boom, the second text shows and the hit effect is off again.
        Assert.True(Active("Root/EFFECT/pic_text02") && !Active("Root/EFFECT/FX_hit"));
        // The plate is pressed where it sits on screen and dragged 140 px along screen y before
        // release; its world y ends between 2.2 and 2.3.
        run.Run("touch 827 360", "frames 1", "touch 827 500", "frames 1", "release", "frames 1");
        Assert.InRange(Host.Find(O + "Panzi").transform.position.y, 2.2f, 2.3f);
        // Each sound appears once, in the order its event fired.
        Assert.Equal("wavetailSound waterfallSound angerSound boomSound hit", Sounds);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick", "frames 1");
        Assert.False(Active("Root/AUDIO"));
        run.Run("wait 3");
        Assert.True(Active(O + "StandingArea"));
        run.Run("wait 0.2");
        Assert.False(Active(O + "StandingArea"));
    }

    [Fact]
    public void EachStateSetsUpOnceAndClicksElsewhereDoNotStartTheTale()
    {
        var run = Tale();
        // A tap far from the water, at 100,100, must not show the lobster even after five frames.
        run.Run("frames 2", "touch 100 100", "frames 1", "release", "frames 5");
        Assert.False(Active(O + "dalongxai"));
        // A second tap on the water does not replay the tail sound, so the state entered by the
        // first tap is not set up again.
        run.Run("touch 640 360", "frames 1", "release", "frames 2", "touch 640 360", "frames 1", "release", "frames 5");
        Assert.Equal("wavetailSound", Sounds);
        // waterfallSound is missing from the expected list because RunWaterAction is never fired
        // here.
        run.Run(Big + "RunTalkAction", "frames 5", Big + "RunBoomAction", "frames 5");
        // Counts every object in the scene named Clone_boomEf, so a second boom effect fails the
        // test.
        Assert.Equal(1, Engine.AllObjects().Count(g => g.name == "Clone_boomEf"));
        Assert.Equal("wavetailSound angerSound boomSound", Sounds);
    }

    [Fact]
    public void TheBoomWaitsThreeSecondsOnTheFixedStep()
    {
        var run = Boomed();
        // Boomed ends one frame after the boom event, so nothing has changed at 2.9 s and the swap
        // has happened by 3.05 s.
        run.Run("wait 2.9");
        Assert.False(Active(O + "LittleLobster"));
        Assert.True(Active(O + "dalongxai"));
        run.Run("wait 0.15");
        Assert.True(Active(O + "LittleLobster"));
        Assert.False(Active(O + "dalongxai"));
    }

    [Fact]
    public void RefreshFromTheMiddlePutsItAllBackAndTheTalePlaysAgain()
    {
        var run = Boomed();
        run.Run("send FindSceneManager OnRefreshBtnClick", "wait 3.5");
        Assert.False(Active(O + "LittleLobster") || Active(O + "dalongxai") || Active(O + "Panzi"));
        Assert.True(Active(O + "Water") && Active(O + "GateHead"));
        Assert.DoesNotContain(Engine.AllObjects(), g => g.name == "Clone_boomEf");
        // The whole tale is played again after refresh; 6.3 s covers the 5.2 s the second text
        // needs.
        run.Run("touch 640 360", "frames 1", "release", "frames 2", Big + "RunWaterAction", Big + "RunAnimAction", Big + "RunTalkAction", "frames 2",
            Big + "RunBoomAction", "wait 6.3");
        Assert.True(Active("Root/EFFECT/pic_text02") && Active(O + "StandingArea"));
        // After Space and another water tap, only the anim event is fired; 3 s later the standing
        // area is on, yet the plate carries no DragablePan.
        run.Run("key Space", "frames 1", "touch 640 360", "frames 1", "release", "frames 2", Big + "RunAnimAction", "wait 3");
        Assert.True(Active(O + "StandingArea"));
        Assert.Null(Host.Find(O + "Panzi").GetComponent<DragablePan>());
    }

    static Transform One { get { return Host.Find("LongXiaOne").transform; } }
    /// <summary>
    /// Whether the lobster's PhotoLongXia is enabled, which these tests treat as "selected".
    /// </summary>
    static bool On(string lob) { return Host.Find(lob).GetComponent<PhotoLongXia>().enabled; }
    /// <summary>
    /// The shared material name on a lobster's skinned mesh, which switches between outline and
    /// regular with selection.
    /// </summary>
    static string Mat(string tex) { return Host.Find(tex).GetComponent<SkinnedMeshRenderer>().sharedMaterial.name; }

    static HostRun OneSelected()
    {
        var run = new HostRun("FindLongXiaJie");
        run.Run("frames 2", "touch 515 360", "frames 1", "release", "frames 1");
        return run;
    }

    [Fact]
    public void ThePhotoSelectsDragsTurnsZoomsDeselectsAndRefreshes()
    {
        var run = OneSelected();
        Assert.True(On("LongXiaOne") && !On("LongXiaTwo"));
        Assert.Equal("outline (Instance)", Mat("LongXiaOne/longxiaTex1"));
        // A drag that starts on the selected lobster moves it 85 px in x and 90 px in y on screen,
        // and its world position lands within 0.01 of (-0.637, 1.443, 0).
        run.Run("touch 515 360", "frames 1", "touch 600 450", "frames 1", "release", "frames 1");
        Assert.True((One.position - new Vector3(-0.637f, 1.443f, 0)).magnitude < 0.01f);
        // A drag from empty space turns the lobster instead, by steps of +20, +20 and -20 px. The
        // 0.4 s hold before release keeps it from counting as a deselecting tap, and the y angle
        // ends at 3 degrees.
        run.Run("touch 640 600", "frames 1", "touch 640 620", "frames 1", "touch 640 640", "frames 1", "touch 640 620", "wait 0.4", "release", "frames 1");
        Assert.Equal(3, One.eulerAngles.y, 3);
        Assert.True(On("LongXiaOne"));
        // Fingers 200 px apart spread to 240 px apart in one frame, which raises the scale from 1
        // to 1.015.
        run.Run("touch 600 450", "frames 1", "touch 500 360 700 360", "frames 1", "touch 480 360 720 360", "frames 1", "release", "frames 1");
        Assert.Equal(1.015f, One.localScale.x, 3);
        run.Run("touch 765 360", "frames 1", "release", "frames 1");
        Assert.True(On("LongXiaTwo") && !On("LongXiaOne"));
        Assert.Equal("regular (Instance)", Mat("LongXiaOne/longxiaTex1"));
        run.Run("touch 640 600", "frames 3", "release", "frames 1");
        Assert.False(On("LongXiaTwo"));
        Assert.Equal("regular (Instance)", Mat("LongXiaTwo/longxiaTex2"));
        run.Run("send FindSceneManager OnRefreshBtnClick");
        Assert.Equal(new Vector3(-2, 0, 0), One.position);
        Assert.Equal(Vector3.one, One.localScale);
        Assert.Equal(0, One.eulerAngles.y, 3);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick");
        Assert.False(Host.Find("LongXiaCam").GetComponent<AudioListener>().enabled);
    }

    [Theory]
    [InlineData(1.49f, 20, "1.49 1.505 1.5 1.515")]
    [InlineData(0.52f, -20, "0.52 0.505 0.49 0.5 0.485")]
    public void ZoomStopsAtItsBounds(float start, int step, string scales)
    {
        var run = OneSelected();
        One.localScale = Vector3.one * start;
        var seen = new System.Collections.Generic.List<string>();
        // d is half the finger distance, so each frame widens (step 20) or narrows (step -20) the
        // gap by 40 px. The loop stops once one scale has been recorded per expected value.
        for (int d = 100; seen.Count < scales.Split(' ').Length; d += step)
        {
            run.Run(string.Format("touch {0} 360 {1} 360", 640 - d, 640 + d), "frames 1");
            seen.Add(One.localScale.x.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
        }
        // Trace from 1.49. The first two-finger frame only starts the pinch (1.49), and the next
        // adds 0.015 (1.505). Being past the bound, the following frame snaps back to 1.5, and
        // from 1.5 the next step reaches 1.515. Going down, 0.505 steps to 0.49, which snaps to
        // 0.5 and then steps to 0.485.
        Assert.Equal(scales, string.Join(" ", seen));
    }

    [Theory]
    [InlineData(9, false)]
    [InlineData(15, true)]
    public void OnlyATapShorterThanPointFourSecondsOnNothingDeselects(int frames, bool kept)
    {
        var run = OneSelected();
        // A 9-frame hold falls under the 0.4 s limit and deselects; a 15-frame hold exceeds it and
        // keeps the selection.
        run.Run("touch 640 600", "frames " + frames, "release", "frames 1");
        Assert.Equal(kept, On("LongXiaOne"));
    }
}

/*
 * Exercises the FindCymeNix2 mascot through HostRun touches, drags and animation events. It reads
 * the Player's Animator, its face material, which objects are active and the AudioController's
 * sources. Touches start animations, and the events sent by `anim` hand control back, change
 * faces, show and hide props and play sounds. Each test therefore sends those events in the order
 * the animations would fire them. Kicked brings a run to the state after one full kick.
 */
using UnityEngine;
using Xunit;

/// The mascot (FindCymeNix2), driven through the host: on screen the Player's body is at (640, 360), the hand
/// ball at (790, 360), the drink at (490, 360); animation events come from the host's `anim`.
public class FindCymeNix2Tests
{
    const string Ball = "touch 790 360", Drink = "touch 490 360", Body = "touch 640 360";

    static Animator Anim { get { return Host.Find("Player").GetComponent<Animator>(); } }
    /// <summary>
    /// Face is the name of the second shared material on the face mesh, which the drink and eat
    /// events swap.
    /// </summary>
    static string Face { get { return Host.Find("Player/polySurface2").GetComponent<SkinnedMeshRenderer>().sharedMaterials[1].name; } }
    /// <summary>
    /// The first AudioSource carries the effect clips; the sound test reads the second one as
    /// music.
    /// </summary>
    static AudioSource Efx { get { return Host.Find("AudioController").GetComponents<AudioSource>()[0]; } }
    static bool Active(string path) { return Host.Find(path).activeSelf; }

    static HostRun Kicked()
    {
        var run = new HostRun("FindCymeNix2");
        run.Run("frames 1", Ball, "frames 1", "release", "frames 1", "anim Player HideBall", "anim Player KickBall", "anim Player ShowBall", "frames 1");
        return run;
    }

    [Fact]
    public void TipsShowThenAKickTiresTheMascotAndBringsTheSnack()
    {
        var run = new HostRun("FindCymeNix2");
        // tip1 shows within 2.1 s of the start.
        run.Run("wait 2.1");
        Assert.True(Active("tip1"));
        // The kick swaps tip1 for tip2, hides the ball in the hand, shows default004 and plays the
        // kick sound.
        run.Run("wait 1", Ball, "frames 1", "release", "frames 1", "anim Player HideBall", "anim Player KickBall");
        Assert.False(Active("tip1"));
        Assert.True(Active("tip2"));
        Assert.Equal("kick", Anim.currentState);
        Assert.False(Active("Player/Character1_Ctrl_Reference/Character1_Ctrl_RightWristEffector/ball"));
        Assert.True(Active("Player/default004"));
        Assert.Equal("kick", Efx.clip.name);
        // After ShowBall and two frames the mascot is tired, yajia and tip3 show, and breath
        // plays.
        run.Run("wait 2", "anim Player ShowBall", "frames 2");
        Assert.True(Anim.GetBool("tired"));
        Assert.Equal("tired", Anim.currentState);
        Assert.True(Active("UI Root/yajia") && Active("tip3"));
        Assert.Equal("breath", Efx.clip.name);
        Assert.True(Efx.isPlaying);
    }

    [Fact]
    public void FacesFollowTheDrinkCount()
    {
        var run = new HostRun("FindCymeNix2");
        string faces = "";
        for (int i = 0; i < 6; i++)
        {
            // Each drink sends HideDrink1 and DrinkFace and records the face, adding ! if
            // default005 is hidden; it then sends HideDrink2 and records the face again.
            run.Run("frames 1", Drink, "frames 1", "release", "frames 1", "anim Player HideDrink1", "anim Player DrinkFace");
            faces += Face + (Active("Player/default005") ? "" : "!") + "/";
            run.Run("anim Player HideDrink2");
            faces += Face + " ";
        }
        // The face steps up every second drink: a1/b1 twice, then a2/b2 twice, then a3/b3 twice.
        Assert.Equal("face_a1 (Instance)/face_b1 (Instance) face_a1 (Instance)/face_b1 (Instance) face_a2 (Instance)/face_b2 (Instance) "
            + "face_a2 (Instance)/face_b2 (Instance) face_a3 (Instance)/face_b3 (Instance) face_a3 (Instance)/face_b3 (Instance) ", faces);
        Assert.Equal("drink", Efx.clip.name);
    }

    [Fact]
    public void TouchesWaitUntilTheAnimationHandsBack()
    {
        var run = new HostRun("FindCymeNix2");
        // A drink touched 30 frames into the kick is dropped, not queued, because the drink
        // parameter is never set.
        run.Run("frames 1", Ball, "frames 1", "release", "frames 30", Drink, "frames 1", "release", "frames 1");
        Assert.Equal("kick", Anim.lastTrigger);
        Assert.False(Anim.values.ContainsKey("drink"));
        run.Run("anim Player ShowBall", Drink, "frames 1", "release", "frames 1");
        Assert.Equal("drink", Anim.lastTrigger);
        // Likewise a ball touch during the drink is ignored until HideDrink2 hands control back.
        run.Run(Ball, "frames 1", "release", "frames 1");
        Assert.Equal("drink", Anim.lastTrigger);
        run.Run("anim Player HideDrink2", Ball, "frames 1", "release", "frames 1");
        Assert.Equal("kick", Anim.lastTrigger);
    }

    [Fact]
    public void TheSnackIsEatenOnlyOnThePlayerThenTheShotBreaksTheGlassAndRefreshPutsAllBack()
    {
        var run = Kicked();
        Transform player = Host.Find("Player").transform;
        // Touching the body and dragging moves the mascot off the origin.
        run.Run(Body, "frames 1", "touch 740 410", "frames 1", "release", "frames 1");
        Assert.NotEqual(Vector3.zero, player.position);
        // Selecting yajia and then EatFace puts the mascot back at the origin, turns its
        // XSimpleTouch off and sets the smell state with face a1.
        run.Run("select \"UI Root/yajia\" true", "frames 1", "anim Player EatFace");
        Assert.Equal(Vector3.zero, player.position);
        Assert.False(player.GetComponent<XSimpleTouch>().enabled);
        Assert.Equal("smell", Anim.currentState);
        Assert.Equal("face_a1 (Instance)", Face);

        // Dropped while the ball is touched, yajia stays shown and goes back to (250, -200);
        // dropped on the body, it hides and fires canEat.
        run.Run(Ball, "frames 1", "drag \"UI Root/yajia\" -50 0", "release", "frames 1");
        Assert.True(Active("UI Root/yajia"));
        Assert.Equal(new Vector3(250, -200, 0), Host.Find("UI Root/yajia").transform.localPosition);
        run.Run(Body, "frames 1", "drag \"UI Root/yajia\" 0 50", "release", "frames 1");
        Assert.False(Active("UI Root/yajia"));
        Assert.Equal("canEat", Anim.lastTrigger);

        // BreakFace and Shoot set face_c and show FX_Ball. ShootEnd then shows the broken glass,
        // hides the ball effect and default004, and plays glassBreak.
        run.Run("anim Player BreakFace", "anim Player Shoot");
        Assert.Equal("face_c (Instance)", Face);
        Assert.True(Active("Player/default004/FX_Ball"));
        run.Run("anim Player ShootEnd");
        Assert.True(Active("UI Root/Broken"));
        Assert.False(Active("Player/default004/FX_Ball") || Active("Player/default004"));
        Assert.Equal("glassBreak", Efx.clip.name);

        // Refresh undoes all of it and puts yajia at (300, -200).
        run.Run("send FindSceneManager OnRefreshBtnClick", "frames 1");
        Assert.False(Active("UI Root/Broken") || Active("UI Root/yajia") || Efx.isPlaying || Anim.GetBool("tired"));
        Assert.True(Active("Player/Character1_Ctrl_Reference/Character1_Ctrl_RightWristEffector/ball"));
        Assert.True(player.GetComponent<XSimpleTouch>().enabled);
        Assert.Equal("idle", Anim.currentState);
        Assert.Equal(new Vector3(300, -200, 0), Host.Find("UI Root/yajia").transform.localPosition);
    }

    [Fact]
    public void OneFingerOnNothingTurnsAndTwoFingersZoomWithinBounds()
    {
        var run = new HostRun("FindCymeNix2");
        Transform player = Host.Find("Player").transform;
        // A touch on empty space only sets where the turn starts.
        run.Run("touch 100 600", "frames 1");
        float landed = player.eulerAngles.y;
        run.Run("touch 200 600", "frames 1");
        // The yaw difference is folded into -180 to 180, so a wrap past 0 or 360 still compares;
        // moving 100 px right gives -9 after one frame.
        Assert.Equal(-9, (player.eulerAngles.y - landed + 540) % 360 - 180, 2);
        // After moving back and releasing, the yaw is again where it landed, and the mascot has
        // not moved.
        run.Run("touch 150 600", "frames 1", "release", "frames 1");
        Assert.Equal(landed, player.eulerAngles.y, 2);
        Assert.Equal(Vector3.zero, player.position);
        // Two fingers spreading and then closing back leave the scale at 1.05.
        run.Run("touch 600 360 680 360", "frames 1", "touch 560 360 720 360", "frames 1", "touch 500 360 780 360", "frames 1", "touch 600 360 680 360", "frames 1");
        Assert.Equal(1.05f, player.localScale.x, 3);
        // Scale is held between 0.5 and 5: a spread from 6 drops it to 5, and a pinch from 0.4
        // raises it to 0.5.
        player.localScale = Vector3.one * 6;
        run.Run("touch 500 360 780 360", "frames 1");
        Assert.Equal(Vector3.one * 5, player.localScale);
        player.localScale = Vector3.one * 0.4f;
        run.Run("touch 600 360 680 360", "frames 1");
        Assert.Equal(Vector3.one * 0.5f, player.localScale);
    }

    [Fact]
    public void ATiltedMascotTurnsAboutItsOwnUp()
    {
        var run = new HostRun("FindCymeNix2");
        run.Run("rotate Player 30 0 0", "touch 100 600", "frames 1", "touch 200 600", "frames 1", "release", "frames 1");
        // The turn is applied after the tilt, so the mascot spins about its own up axis rather
        // than the world's.
        Assert.Equal(Quaternion.Euler(30, 0, 0) * Quaternion.AngleAxis(-18, Vector3.up), Host.Find("Player").transform.rotation);
    }

    [Fact]
    public void SoundSwitchesTheAudioController()
    {
        var run = new HostRun("FindCymeNix2");
        // The first switch silences both sources, even when KickBall would play a sound; the
        // second switch turns music and effects back on.
        run.Run("frames 1", "send FindSceneManager OnSoundSwitchBtnClick", "anim Player KickBall");
        AudioSource music = Host.Find("AudioController").GetComponents<AudioSource>()[1];
        Assert.False(music.isPlaying || Efx.isPlaying);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick", "anim Player KickBall");
        Assert.True(music.isPlaying && Efx.isPlaying);
    }
}

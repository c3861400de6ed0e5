/*
 * Runs the Sandbox scene's helper components through HostRun input commands (mouse, touch, axes,
 * accelerometer, GUI clicks) and a few direct calls, then checks transforms, labels and component
 * state. The tests cover spinning, dragging and scaling by mouse and touch, a drag-follower, an
 * orbiting camera, timed labels, log capture, effect speed and activation, and small UI widgets.
 * Each test starts a fresh run, so the error that followTex logs on the first frame appears in
 * every run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The touch, camera and debug helpers in the Sandbox scene, driven through the host.
public class HelpersTests
{
    static Transform T(string path) { return Host.Find(path).transform; }
    /// <summary>
    /// 0.05 units absorbs small drift in positions and scales; the message gives the actual vector
    /// on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, "" + actual); }
    /// <summary>
    /// Returns GetComponent's result as is, so a missing component reads as null, which the
    /// collider check relies on.
    /// </summary>
    static C Get<C>(string path) { return Host.Find(path).GetComponent<C>(); }
    static bool Shown(string path) { return Host.Find(path).activeSelf; }
    static string Label(string path) { return Get<UILabel>(path).text; }
    static HostRun Run() { return new HostRun("Sandbox"); }

    [Fact]
    public void TuchSpinsWithInertiaFollowsADragAndScalesInBounds()
    {
        var run = Run();
        // Holding Mouse X at 3 for 30 frames turns Tuch to 340.1 degrees about y.
        run.Run("frames 1", "mouse 453 235", "mousedown", "axis Mouse X 3", "frames 30");
        Assert.Equal(340.1f, T("Tuch").eulerAngles.y, 1);
        // Dragging the pointer by (100, 100) pixels puts Tuch at about (-1.4, -0.4, 0).
        run.Run("mouse 553 335", "frames 3");
        Near(new Vector3(-1.4f, -0.4f, 0), T("Tuch").position);
        // After release with the axis at 0, Tuch still turns between 0.3 and 2 degrees over ten
        // frames, then stops within the next ten.
        run.Run("mouseup", "axis Mouse X 0");
        float released = T("Tuch").eulerAngles.y;
        run.Run("frames 10");
        Assert.InRange(released - T("Tuch").eulerAngles.y, 0.3f, 2);   // inertia
        released = T("Tuch").eulerAngles.y;
        run.Run("frames 10");
        Assert.Equal(released, T("Tuch").eulerAngles.y, 2);
        // Scrolling up settles the scale at 2 and a large scroll down at 0.5, which the test
        // treats as its upper and lower bounds.
        run.Run("axis Mouse ScrollWheel 1", "frames 30");
        Near(Vector3.one * 2, T("Tuch").localScale);
        run.Run("axis Mouse ScrollWheel -5", "frames 30");
        Near(Vector3.one * 0.5f, T("Tuch").localScale);
    }

    [Fact]
    public void TuchByTouchSpinsAndPinchScalesClamped()
    {
        var run = Run();
        // One finger moving with Mouse X at 2 turns TuchTouch a little below 360 degrees, i.e.
        // slightly negative.
        run.Run("touch 640 400", "frames 1", "axis Mouse X 2", "touch 700 400", "frames 1");
        Assert.InRange(T("TuchTouch").eulerAngles.y, 359, 359.99f);
        // The fingers go from 100 to 400 pixels apart, and one frame later the scale is 1.5.
        run.Run("axis Mouse X 0", "touch 600 380 700 380", "frames 1", "touch 500 380 900 380", "frames 1");
        Near(Vector3.one * 1.5f, T("TuchTouch").localScale);    // towards the clamped 2, not 5
    }

    [Fact]
    public void TuchSpinsOnAfterAPause()
    {
        var run = Run();
        run.Run("frames 1");
        // Time is frozen between frames and input sent meanwhile; after unpausing both objects
        // have still turned to between 350 and 360 degrees.
        Time.timeScale = 0;
        run.Run("mouse 453 235", "mousedown", "axis Mouse X 3", "touch 640 400", "frames 1", "touch 700 400", "frames 2");
        Time.timeScale = 1;
        run.Run("touch 760 400", "frames 1");
        Assert.InRange(T("Tuch").eulerAngles.y, 350, 359.99f);
        Assert.InRange(T("TuchTouch").eulerAngles.y, 350, 359.99f);
    }

    [Fact]
    public void FollowTexFollowsADragStartedOnIt()
    {
        var run = Run();
        // The press at (827, 235) falls on followTex's own screen point, the one it logs, so the
        // drag of (100, 100) moves Follow.
        run.Run("frames 1", "mouse 827 235", "mousedown", "frames 1", "mouse 927 335", "frames 2");
        Near(new Vector3(4.6f, -0.4f, 0), T("Follow").position);
        // Moves after release leave Follow where it was.
        run.Run("mouseup", "frames 1", "mouse 1000 600", "frames 2");
        Near(new Vector3(4.6f, -0.4f, 0), T("Follow").position);
    }

    [Fact]
    public void CameraLookOrbitsInLimitsZoomsAndInitResets()
    {
        var run = Run();
        globalCameraLook look = Get<globalCameraLook>("LookCamera");
        // With damping off, one frame reaches the target angles, so (345, 60, 0) can be checked
        // exactly.
        look.isNeedDamping = false;
        run.Run("touch 640 400", "frames 1", "axis Mouse X 20", "axis Mouse Y 10", "touch 650 400", "frames 1");
        Near(new Vector3(345, 60, 0), T("LookCamera").eulerAngles);
        run.Run("touch 600 380 700 380", "frames 1", "touch 500 380 800 380", "frames 1");
        // Spreading the fingers brings Distance to 1, and spreading further stops it at 0.
        Assert.Equal(1, look.Distance, 3);
        run.Run("touch 400 380 900 380", "frames 1");
        Assert.Equal(0, look.Distance, 3);
        // Init puts the camera back at (0, 1.5, -5) once a touch lets it update.
        run.Run("release", "frames 1", "send LookCamera Init", "axis Mouse X 0", "axis Mouse Y 0", "touch 640 400", "frames 1", "touch 650 400", "frames 1");
        Near(new Vector3(0, 1.5f, -5), T("LookCamera").position);
        look.isNeedDamping = true;
        run.Run("axis Mouse X 2", "touch 660 400", "frames 1");
        Assert.Equal(3.2f, T("LookCamera").eulerAngles.y, 2);  // a third of the way to 9.6
    }

    [Fact]
    public void AccelerationLabelShowsEveryTwoSeconds()
    {
        var run = Run();
        // The label fills at the two-second mark; each angle is its component times 90: 0.5 gives
        // 45, -0.25 gives -22.5, -1 gives -90.
        run.Run("accel 0.5 -0.25 -1", "wait 1.9");
        Assert.Equal("", Label("Acc"));
        run.Run("wait 0.2");
        Assert.Equal("x=0.5,y=-0.25,z=-1\nangleX=45,ngleY=-22.5,ngleZ=-90", Label("Acc"));
    }

    [Fact]
    public void TexCountsDownHidesCanvasAndButtonHidesLongjuanfeng()
    {
        var run = Run();
        // The Canvas text counts down once a second; after twelve more seconds without an error
        // log the Canvas is hidden and the count is at 0.
        run.Run("wait 1.5");
        Assert.Equal("8秒", Get<Text>("Canvas/Text").text);
        Assert.DoesNotContain("[error]", run.Run("wait 12"));
        Assert.False(Shown("Canvas"));
        Assert.Equal("0秒", Get<Text>("Canvas/Text").text);
        // The GUI button named Tex hides longjuanfeng.
        run.Run("guiclick Tex", "frames 1");
        Assert.False(Shown("longjuanfeng"));
    }

    [Fact]
    public void TapIsLoggedAndTheLogCapturerListsIt()
    {
        var run = Run();
        // Confirm first closes the view opened by the startup error, so what follows sees only the
        // tap.
        run.Run("frames 1", "click LogCapturer/View/Confirm");
        const string tap = "Tap gesture detected at (640.0, 400.0). It was sent by Tap";
        // The release ends the touch, which is when the tap is logged.
        Assert.Contains("[log] " + tap, run.Run("touch 640 400", "frames 2", "release", "frames 1"));
        Assert.EndsWith(tap, Label("LogCapturer/LogWindow/List"));
        Assert.False(Shown("LogCapturer/View"));   // a plain log line opens no view
    }

    [Fact]
    public void LogCapturerShowsAnErrorUntilConfirmed()
    {
        var run = Run();
        run.Run("frames 1");    // followTex logs its screen point as an error
        Assert.True(Shown("LogCapturer/View"));
        // Content holds the logged message; StackTrace names the component that logged it.
        Assert.Equal("(827.1, 235.3, 10.0)", Label("LogCapturer/View/Content"));
        Assert.Contains("followTex", Label("LogCapturer/View/StackTrace"));
        run.Run("click LogCapturer/View/Confirm");
        Assert.False(Shown("LogCapturer/View"));
    }

    [Fact]
    public void DebugButtonResetsTheTouchControllersTarget()
    {
        var run = Run();
        // A one-finger drag turns Model and a two-finger spread scales it, so both differ from
        // their start before the reset.
        run.Run("frames 1", "touch 640 400", "frames 1", "touch 700 400", "frames 1", "touch 700 400 800 400", "frames 1", "touch 700 400 900 400", "frames 1", "release", "frames 1");
        Assert.True(T("Model").rotation != Quaternion.identity && T("Model").localScale != Vector3.one);
        // The GUI button is matched by its label as written; twelve frames give the reset time to
        // finish.
        run.Run("guiclick Reset Postion", "frames 12");
        Assert.Equal(Quaternion.identity, T("Model").rotation);
        Assert.Equal(Vector3.one, T("Model").localScale);
    }

    [Fact]
    public void CameraWithoutDepthModeGetsDepthOthersKeepTheirs()
    {
        var run = Run();
        // A second camera with DepthNormals and the same component keeps its mode, while Main
        // Camera, with no mode, is given Depth.
        GameObject other = new GameObject("Other");
        other.AddComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
        other.AddComponent<EnableCameraDepthInForward>();
        run.Run("frames 1");
        Assert.Equal(DepthTextureMode.Depth, Get<Camera>("Main Camera").depthTextureMode);
        Assert.Equal(DepthTextureMode.DepthNormals, other.GetComponent<Camera>().depthTextureMode);
    }

    [Fact]
    public void DestroyingClearColliderDestroysTheCollidersUnderIt()
    {
        var run = Run();
        run.Run("frames 1");
        // Destroy takes effect at the end of the frame; two frames later the colliders under Clear
        // are gone too.
        Object.Destroy(Get<ClearCollider>("Clear"));
        run.Run("frames 2");
        Assert.Null(Get<Collider>("Clear/Box"));
        Assert.Null(Get<Collider>("Clear/Ball"));
    }

    [Fact]
    public void DetachedLinkGetsSpeedAndActivationItsFlashGoes()
    {
        var run = Run();
        run.Run("frames 1");
        // Adjusting the speed of Effect reaches the detached Link, but calling OnUpdateEffectSpeed
        // directly with false leaves Link at 2.
        NsEffectManager.AdjustSpeedRuntime(Host.Find("Effect"), 2);
        Assert.Equal(2, Get<EffectScriptSample>("Link").SpeedRate);
        Get<NcDetachObject>("Effect").OnUpdateEffectSpeed(3, false);
        Assert.Equal(2, Get<EffectScriptSample>("Link").SpeedRate);
        // Link follows Effect's recursive deactivation and reactivation, and comes back with no
        // Flash child.
        run.Run("anim Effect OnSetActiveRecursively false");
        Assert.False(Shown("Link"));
        run.Run("anim Effect OnSetActiveRecursively true", "frames 1");
        Assert.True(Shown("Link"));
        Assert.Null(T("Link").Find("Flash"));
    }

    [Fact]
    public void ProgressBarFillsAndRoundsThePercentUp()
    {
        Run().Run("frames 1");
        SimpleProgressBar bar = Get<SimpleProgressBar>("Bar");
        // (1, 4) gives 0.25, shown as 25% on both fills; 0.001 is 0.1%, which rounds up to 1%.
        bar.ShowProgress(1, 4);
        Assert.Equal("25%", Label("Bar/Text"));
        Assert.Equal(0.25f, Get<UISprite>("Bar/Sprite").fillAmount);
        Assert.Equal(0.25f, Get<UITexture>("Bar/Texture").fillAmount);
        bar.ShowProgress(0.001f);
        Assert.Equal("1%", Label("Bar/Text"));
    }

    [Fact]
    public void TipShowsItsTextAndRestartsItsFade()
    {
        var run = Run();
        Tip tip = Get<Tip>("Tip");
        // The fade rises about 1/30 of alpha per frame from 0: 15 frames give 0.5, and after a new
        // Show, 3 frames give 0.1, so Show restarts it.
        tip.Show("hello");
        run.Run("frames 15");
        Assert.Equal(0.5f, Get<UISprite>("Tip").alpha, 2);
        tip.Show("again");
        run.Run("frames 3");
        Assert.Equal("again", Label("Tip/Label"));
        Assert.Equal(0.1f, Get<UISprite>("Tip").alpha, 2);
    }
}

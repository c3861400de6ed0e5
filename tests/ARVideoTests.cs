/*
 * Drives the AR video scenes through HostRun, which takes host commands split at semicolons.
 * Results are read back by finding scene objects with Host.Find and checking their
 * VideoPlayerHelper state, renderers, colliders and textures. The tests cover target tracking, tap
 * and fullscreen playback control, webcam feeds, one-at-a-time target loading and cloud
 * recognition results. Each test sets the shared run field first, since Do sends every script
 * through it.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using State = VideoPlayerHelper.MediaState;

/// AR targets, video and webcam views, driven through the host as `dotnet run --project example -- SCENE` does.
public class ARVideoTests
{
    /// <summary>
    /// Tap presses and releases at (5, 5) with a frame after each, so the press and the release
    /// fall in separate frames; A and V are the video objects under TargetA and the Screen.
    /// </summary>
    const string Tap = "touch 5 5;frames 1;release;frames 1", A = "TargetA/Video", V = "Screen/Video";
    HostRun run;
    /// <summary>
    /// Splits a semicolon-joined script into separate host commands and returns the host's output;
    /// run must already be set, which every test does on its first line.
    /// </summary>
    string Do(string commands) { return run.Run(commands.Split(';')); }
    /// <summary>
    /// Reaches the helper through the VideoPlaybackBehaviour on the object at path, so every path
    /// given here must name an object carrying that component.
    /// </summary>
    static VideoPlayerHelper Player(string path) { return Host.Find(path).GetComponent<VideoPlaybackBehaviour>().VideoPlayer; }
    static State StateOf(string path) { return Player(path).GetStatus(); }
    /// <summary>
    /// Reads Renderer.enabled, so it reports whether the object is drawn, not whether it is active.
    /// </summary>
    static bool Drawn(string path) { return Host.Find(path).GetComponent<Renderer>().enabled; }
    // TargetA's renderers and collider, each shown or hidden
    static bool Shown(bool on) { return Drawn("TargetA") == on && Drawn(A) == on && Host.Find("TargetA").GetComponent<Collider>().enabled == on; }

    /// <summary>
    /// Each of the three statuses counts as found: the target starts hidden, finding it shows it
    /// and starts its video, and NOT_FOUND hides it again.
    /// </summary>
    [Theory]
    [InlineData("DETECTED")]
    [InlineData("TRACKED")]
    [InlineData("EXTENDED_TRACKED")]
    public void TargetHiddenUntilFoundThenShowsAndPlays(string status)
    {
        run = new HostRun("ARTarget");
        // The scene runs 0.6 s untouched first, and the target must still be hidden after that.
        Do("wait 0.6");
        Assert.True(Shown(false));
        Do("track TargetA " + status);
        Assert.True(Shown(true));
        Assert.Equal(State.PLAYING, StateOf(A));
        Do("track TargetA NOT_FOUND");
        Assert.True(Shown(false));
    }

    [Fact]
    public void FoundTargetPausesTheOtherAndResumesWhereItWas()
    {
        run = new HostRun("ARTarget");
        // TargetA plays for 2 s before TargetB is detected, and that detection pauses A.
        Do("wait 0.6;track TargetA TRACKED;wait 2;track TargetB DETECTED");
        Assert.Equal(State.PAUSED, StateOf(A));
        // Re-finding A resumes it from where it stopped; the check rounds to one decimal place, so
        // the position must read 2.0; B is paused in turn.
        Do("track TargetA NOT_FOUND;track TargetA TRACKED");
        Assert.Equal(State.PLAYING, StateOf(A));
        Assert.Equal(2f, Player(A).GetCurrentPosition(), 1);
        Assert.Equal(State.PAUSED, StateOf("TargetB/Video"));
    }

    [Fact]
    public void LostVideoPausesAfterTwoSecondsAndAFinishedOneRestartsFromZero()
    {
        run = new HostRun("ARTarget");
        // UNKNOWN counts as lost: 1.9 s later the video still plays, and six more frames carry it
        // past the two-second mark, when it pauses.
        Do("wait 0.6;track TargetA TRACKED;track TargetA UNKNOWN;wait 1.9");
        Assert.Equal(State.PLAYING, StateOf(A));
        Do("frames 6");
        Assert.Equal(State.PAUSED, StateOf(A));
        // Tracked again for 9 s, the clip reaches its end; losing and re-finding a finished clip
        // starts it over from 0 rather than leaving it at the end.
        Do("track TargetA TRACKED;wait 9");
        Assert.Equal(State.REACHED_END, StateOf(A));
        Do("track TargetA NOT_FOUND;track TargetA TRACKED");
        Assert.Equal(State.PLAYING, StateOf(A));
        Assert.Equal(0f, Player(A).GetCurrentPosition(), 1);
    }

    [Fact]
    public void FirstTapShowsPanelLaterTapsPlayAndPauseAndGuiShowsTheState()
    {
        // The first tap only opens the Controls panel, and the state label and icons are read from
        // the calls recorded in GUI.Drawn.
        run = new HostRun("ARVideo");
        Do(Tap + ";" + Tap);   // the second while the clip loads does nothing
        Assert.True(Host.Find("ARCamera/Controls").activeSelf);
        Assert.Equal(State.NOT_READY, StateOf(V));
        Assert.Contains("Label NOT_READY", GUI.Drawn);
        Do("wait 0.5");
        // Half a second later the clip is READY, and GUI.Drawn holds exactly these three calls in
        // this order.
        Assert.Equal(new[] { "Label READY", "DrawTexture video", "DrawTexture play" }, GUI.Drawn);
        // A tap now plays; a further tap 1 s later pauses, so the position lands between 1 and 1.2
        // s.
        Do(Tap + ";wait 1");
        Assert.Equal(State.PLAYING, StateOf(V));
        Assert.Contains("Label PLAYING", GUI.Drawn);
        Do(Tap);
        Assert.Equal(State.PAUSED, StateOf(V));
        Assert.InRange(Player(V).GetCurrentPosition(), 1f, 1.2f);
    }

    [Fact]
    public void FullscreenTurnsLandscapeAndPlaysFromZeroFullscreen()
    {
        run = new HostRun("ARVideo");
        Do("wait 0.6");
        // Before fullscreen the background plane sits at z = 166.
        Assert.Equal(new Vector3(0, 0, 166), Host.Find("ARCamera/BackgroundPlane").transform.localPosition);
        // With a clip playing, ToggleFullscreenMode at once turns the screen landscape, pauses and
        // rewinds the clip to 0, shows the busy icon and closes the menu; fullscreen playback
        // starts only on the next frame, when the plane moves to z = 93.5.
        Do(Tap + ";" + Tap + ";wait 1;send Menu ToggleFullscreenMode");
        Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
        Assert.Equal(State.PAUSED, StateOf(V));
        Assert.Equal(0f, Player(V).GetCurrentPosition());
        Assert.Equal("busy", Host.Find(V).GetComponent<VideoPlaybackBehaviour>().GetIconTexture().name);
        Assert.False(Host.Find("Menu/Panel").activeSelf);
        Do("frames 1");
        Assert.Equal(State.PLAYING_FULLSCREEN, StateOf(V));
        Assert.Equal(new Vector3(0, 0, 93.5f), Host.Find("ARCamera/BackgroundPlane").transform.localPosition);
    }

    [Fact]
    public void FullscreenOffOrWithNothingPlayingOnlyClosesTheMenu()
    {
        run = new HostRun("ARVideo");
        // With nothing playing, the toggle only closes the menu and the screen stays in portrait.
        Do("wait 0.6;send Menu ToggleFullscreenMode");
        Assert.False(Host.Find("Menu/Panel").activeSelf);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // The panel is reopened by hand so its Fullscreen toggle can be switched off; with it off,
        // the toggle leaves a playing clip playing in portrait and still closes the menu.
        Host.Find("Menu/Panel").SetActive(true);
        Host.Find("Menu/Panel/Fullscreen").GetComponent<Toggle>().isOn = false;
        Do(Tap + ";" + Tap + ";send Menu ToggleFullscreenMode;frames 1");
        Assert.Equal(State.PLAYING, StateOf(V));
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.False(Host.Find("Menu/Panel").activeSelf);
    }

    [Fact]
    public void CameraViewPlaysTheFirstDeviceOnTheBackgroundPlane()
    {
        run = new HostRun("ARVideo");
        // Two frames are enough for the background plane's material to hold a running
        // WebCamTexture from the first device.
        Do("frames 2");
        WebCamTexture feed = (WebCamTexture)Host.Find("ARCamera/BackgroundPlane").GetComponent<Renderer>().material.mainTexture;
        Assert.True(feed.isPlaying && feed.deviceName == "Camera 0");
    }

    [Fact]
    public void TargetSceneLoadsOneAtATimeIntoTheActiveScene()
    {
        run = new HostRun("ARScan");
        // Both requests come in one frame; the host output never mentions TargetBall, so the
        // second is dropped while TargetCube loads, and the loaded object joins the active ARScan
        // scene.
        Assert.DoesNotContain("TargetBall", Do("frames 1;send TargetManager GenerateTarget TargetCube;send TargetManager GenerateTarget TargetBall;frames 4"));
        Assert.Equal("ARScan", Host.Find("TargetCube").scene.name);
        // Once the first load has finished, the same TargetBall request goes through.
        Do("send TargetManager GenerateTarget TargetBall;frames 4");
        Assert.Equal("ARScan", Host.Find("TargetBall").scene.name);
    }

    [Fact]
    public void CloudResultPlaysItsVideoLostWhenTheCameraStandsStillAndFoundAgain()
    {
        run = new HostRun("CloudVideo");
        CloudPlayVideo cloud = Host.Find("CloudTarget").GetComponent<CloudPlayVideo>();
        // FoundTarget sent before any cloud result shows nothing, and the finder keeps requesting.
        Do("frames 3;send CloudTarget FoundTarget");
        TargetFinder finder = TrackerManager.Instance.GetTracker<ObjectTracker>().TargetFinder;
        Assert.False(cloud.isFound || Drawn("CloudTarget/Video") || Drawn("CloudTarget/Video/Icon"));
        Assert.False(Drawn("CloudTarget/Icon"));   // FirstFrameReady hid it
        Assert.True(finder.IsRequesting);
        // Two results arrive back to back; after the camera moves and 0.6 s pass, the first
        // result's video plays, the target's own renderer is hidden and requesting stops.
        Do("cloud CloudRecognition a.mp4;cloud CloudRecognition b.mp4;move ARCamera 0 0 -9;wait 0.6");
        Assert.True(cloud.isFound && Drawn("CloudTarget/Video") && !Drawn("CloudTarget"));
        Assert.Equal("a.mp4", Player("CloudTarget/Video").Filename);   // recognition stopped at the first
        Assert.Equal(State.PLAYING, StateOf("CloudTarget/Video"));
        Assert.False(finder.IsRequesting);
        // After 2.5 s more with the camera still, the clip has finished and everything resets:
        // media rewound, flags cleared, video hidden, curType 0, no filename and the finder
        // requesting again, so the new result c.mp4 then plays.
        Do("wait 2.5");
        Assert.Contains(MediaPlayerEvent.EventType.FinishedPlaying, cloud.media.FiredEvents);
        Assert.Equal(0f, cloud.media.CurrentTime);   // rewound
        Assert.False(cloud.isFound || cloud.isInit || Drawn("CloudTarget/Video"));
        Assert.Equal(0, cloud.cloud.curType);
        Assert.Null(Player("CloudTarget/Video").Filename);
        Assert.True(finder.IsRequesting);
        Do("cloud CloudRecognition c.mp4;move ARCamera 0 0 -8;wait 0.6");
        Assert.True(cloud.isFound && Drawn("CloudTarget/Video"));
        Assert.Equal("c.mp4", Player("CloudTarget/Video").Filename);
        Assert.Equal(State.PLAYING, StateOf("CloudTarget/Video"));
    }

    [Fact]
    public void CloudResultWithoutMetadataPlaysNothing()
    {
        run = new HostRun("CloudVideo");
        CloudPlayVideo cloud = Host.Find("CloudTarget").GetComponent<CloudPlayVideo>();
        // A cloud result given with no file name leaves every flag and curType at rest, and the
        // finder keeps requesting.
        Do("frames 3;cloud CloudRecognition;move ARCamera 0 0 -9;wait 0.6");
        Assert.False(cloud.isFound || cloud.isInit || Drawn("CloudTarget/Video"));
        Assert.Equal(0, cloud.cloud.curType);
        Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().TargetFinder.IsRequesting);
    }

    [Fact]
    public void WebCamPlaysRearFeedAndChangeCameraSwapsFeedAndPose()
    {
        run = new HostRun("WebCam");
        // The plane's rotation is saved before the webcam starts, to compare against after the
        // switch.
        WebCamManager w = Host.Find("WebCamManager").GetComponent<WebCamManager>();
        Transform plane = w.planeGo.transform;
        Quaternion rear = plane.localRotation;
        Do("frames 1;send WebCamManager StartWebCam;frames 2");
        Assert.True(w.viewObj.activeSelf);
        Assert.Equal("Camera 0", w.camTexture.deviceName);
        Assert.Same(w.camTexture, w.p.mainTexture);
        // ChangeCamera moves to the second device and keeps w.p.mainTexture on the same feed; it
        // flips the plane's z scale to -0.7 and turns the plane half a turn, and switching back
        // restores 0.7.
        Do("send WebCamManager ChangeCamera;frames 1");
        Assert.Equal("Camera 1", w.camTexture.deviceName);
        Assert.Same(w.camTexture, w.p.mainTexture);
        Assert.Equal(-0.7f, plane.localScale.z, 3);
        Assert.True(Quaternion.Angle(rear, plane.localRotation) > 179);
        Do("send WebCamManager ChangeCamera");
        Assert.Equal("Camera 0", w.camTexture.deviceName);
        Assert.Equal(0.7f, plane.localScale.z, 3);
    }
}

/*
 * Loads the Scan, Play and FindDemo scenes and checks three things: the "[android]" calls they
 * log, the files they write for photos and recordings, and their camera, sound, refresh and back
 * buttons. Photos and movies are located through the paths passed to showImage and showMovie.
 * showMovie takes a cover path first and the movie path second. Texture2D.alive is compared before
 * and after recording to show that captures are released. Camera switching is checked through
 * Vuforia.CameraDevice's call list in Scan and through the mirrored plane in Play.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// The AR shell: Scan, Play and a plain Find scene (FindDemo), driven through the host.
public class ShellScenesTests
{
    /// <summary>
    /// Returns the text after "call(" up to the first comma or closing parenthesis, which is the
    /// first argument. When there is no match, the group's value is an empty string.
    /// </summary>
    static string Arg(string text, string call) { return Regex.Match(text, @"\[android\] " + call + @"\(([^,)]*)").Groups[1].Value; }

    [Fact]
    public void ScanStartsTakesAPhotoRecordsAndGoesBack()
    {
        var run = new HostRun("Scan");
        // Two frames after loading, the scene has told the platform that it started.
        Assert.Contains("[android] onSceneStarted()", run.Run("frames 2"));
        string photo = Arg(run.Run("click UI/PhotoBtn", "frames 2"), "showImage");
        // The photo path also shows on the description label.
        Assert.Equal(photo, Host.Find("UI/DescLb").GetComponent<UILabel>().text);
        byte[] png = File.ReadAllBytes(photo);
        // A PNG starts with a fixed four-byte signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // Bytes 16 to 19 hold the image width as a big-endian number in the first header chunk.
        // Shifting and OR-ing them rebuilds the width, which must match the screen.
        Assert.Equal(Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.True(Vuforia.CameraDevice.Instance.IsStarted);
        string movie = run.Run("click UI/MovieBtn", "wait 2", "click UI/StopMovieBtn", "frames 2");
        // The movie path is the first numbered file under ShareREC, and the cover, passed as the
        // first argument, must exist.
        Assert.Contains(", " + Path.Combine(run.DataPath, "ShareREC", "1.mp4") + ")", movie);
        Assert.True(File.Exists(Arg(movie, "showMovie")));
        // The sound switch stops the background music and swaps the button's sprite.
        run.Run("click UI/SoundSwitchBtn");
        Assert.False(Host.Find("BgMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("find_btn_soundopen", Host.Find("UI/SoundSwitchBtn").GetComponent<UISprite>().spriteName);
        Assert.Contains("Target: Refresh", run.Run("click UI/RefreshBtn"));
        Assert.Contains("[android] back()", run.Run("click UI/BackBtn"));
        // Hiding the UI asks the platform to show its tool view.
        Assert.Contains("[android] showToolView()", run.Run("send UI Hide"));
    }

    [Fact]
    public void PlayGesturesRefreshAndBack()
    {
        var run = new HostRun("Play");
        Assert.Contains("[android] showToolView()", run.Run("frames 3"));
        Animator anim = Host.Find("Model").GetComponent<Animator>();
        run.Run("touch 640 360", "frames 1", "release", "frames 2");
        // A tap on the model plays Open and leaves the dialog closed.
        Assert.Equal("Open", anim.currentState);
        Assert.False(Host.Find("UI/Dialog").activeSelf);
        // A 1.2 s hold away from the model logs the long-press release message.
        Assert.Contains("长按手指抬起", run.Run("touch 1200 100", "wait 1.2", "release", "frames 1"));
        Transform cam = Host.Find("Camera").transform;
        Input.gyro.enabled = false;
        Input.gyro.attitude = Quaternion.Euler(30, 0, 0);   // right-handed: the camera turns back 30 from looking down
        // Refresh re-enables the gyro, aims the camera from its attitude, undoes the model's
        // 90-degree turn and returns the animator to Idle.
        run.Run("rotate Model 0 90 0", "click UI/RefreshBtn", "wait 1");
        Assert.True(Input.gyro.enabled);
        Assert.True(Quaternion.Angle(Quaternion.Euler(60, 0, 0), cam.localRotation) < 0.1f);
        Assert.Equal(Quaternion.identity, Host.Find("Model").transform.rotation);
        Assert.Equal("Idle", anim.currentState);
        // A new Gyroscope replaces the shared one, so the attitude set here does not carry past
        // this test.
        Input.gyro = new Gyroscope();
        run.Run("send PlaySceneManager ShowTemplateView");
        Assert.True(Host.Find("UI/TemplateBottomBg/View").activeSelf);
        Assert.Contains("[android] showToolView()", run.Run("click UI/TemplateBottomBg/View/CloseBtn"));
        Assert.False(Host.Find("UI/TemplateBottomBg/View").activeSelf);
        run.Run("click UI/BackBtn", "frames 1");
        // Back leads to the Redirect scene.
        Assert.Equal("Redirect", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FindAsksForTheToolViewTakesAPhotoAndHandsOnRefreshAndSound()
    {
        var run = new HostRun("FindDemo");
        Assert.Contains("[android] showToolView()", run.Run("frames 3"));
        Assert.True(File.Exists(Arg(run.Run("send FindSceneManager OnPhotoBtnClick", "frames 2"), "showImage")));
        // Taking a photo pauses the webcam and then plays it again at 1330x700.
        Assert.Equal(new[] { "Play Camera 0 1330x700", "Pause Camera 0", "Play Camera 0 1330x700" }, WebCamTexture.history);
        string text = run.Run("send FindSceneManager OnRefreshBtnClick", "send FindSceneManager OnSoundSwitchBtnClick");
        Assert.Contains("Target: Refresh", text);
        Assert.Contains("Target: SoundSwitch", text);
    }

    [Fact]
    public void FindWithAnEmptyIdStopsBeforeTheToolView()
    {
        var run = new HostRun("FindDemo");
        // The empty id is stored before the reload, so the reloaded scene starts with it and never
        // asks for the tool view.
        PlayerPrefs.SetString("id", "");
        run.Host.Load("FindDemo");
        Assert.DoesNotContain("showToolView", run.Run("frames 3"));
    }

    [Fact]
    public void OnlyRecordingsOverFourSecondsAreSent()
    {
        var run = new HostRun("FindDemo");
        run.Run("frames 2");
        // A 4 s recording is not sent, while a 5 s one is sent as 2.mp4. So the numbering advances
        // even for recordings that are not sent.
        Assert.DoesNotContain("showMovie", run.Run("send FindSceneManager StartMovie", "send FindSceneManager OnStopMovie 4", "frames 2"));
        string text = run.Run("send FindSceneManager StartMovie", "send FindSceneManager OnStopMovie 5", "frames 2");
        Assert.EndsWith(Path.Combine("ShareREC", "2.mp4"), Regex.Match(text, @"showMovie\(.*, (.*)\)").Groups[1].Value);
    }

    [Fact]
    public void PhotoAndMovieCoverKeepTheirOwnFileNames()
    {
        var run = new HostRun("Play");
        run.Run("frames 2");
        string photo = Arg(run.Run("send PlaySceneManager OnPhotoBtnClick", "frames 2"), "showImage");
        // Toggling the movie button twice makes one recording. Its cover and the photo both get
        // names of at least 15 digits and are the only two files in shexiang.
        string cover = Arg(run.Run("send PlaySceneManager OnMovieBtnClick", "frames 2", "send PlaySceneManager OnMovieBtnClick", "frames 2"), "showMovie");
        Assert.NotEqual(photo, cover);
        Assert.All(new[] { photo, cover }, p => Assert.Matches(@"^\d{15,}\.png$", Path.GetFileName(p)));
        Assert.Equal(2, Directory.GetFiles(Path.Combine(run.DataPath, "shexiang")).Length);
    }

    /// A photo taken while recording keeps its own file; the movie's cover is a file of its own.
    static void CoverIsItsOwn(string text)
    {
        Assert.True(File.Exists(Arg(text, "showMovie")));
        Assert.NotEqual(Arg(text, "showImage"), Arg(text, "showMovie"));
    }

    [Fact]
    public void ScanStopsWaitForTheVideoKeepTheCoverAndFreeTheCaptures()
    {
        var run = new HostRun("Scan");
        run.Run("frames 2");
        // The count of live captures is taken before recording and must be the same after both
        // recordings.
        int textures = Texture2D.alive;
        string first = run.Run("click UI/MovieBtn", "wait 1", "click UI/PhotoBtn", "frames 2", "click UI/StopMovieBtn", "frames 2");
        CoverIsItsOwn(first);
        // The second recording is started and stopped through the manager instead of the buttons.
        // Only one showMovie appears, and it names 2.mp4.
        string text = run.Run("send ScanSceneManager OnMovieBtnClick", "wait 1", "click UI/PhotoBtn", "frames 2", "send ScanSceneManager OnMovieBtnClick", "frames 2");
        CoverIsItsOwn(text);
        Assert.NotEqual(Arg(first, "showMovie"), Arg(text, "showMovie"));
        Assert.Single(Regex.Matches(text, "showMovie"));
        Assert.Contains(", " + Path.Combine(run.DataPath, "ShareREC", "2.mp4") + ")", text);
        Assert.Equal(textures, Texture2D.alive);
    }

    [Theory]
    [InlineData("Play", "PlaySceneManager")]
    [InlineData("FindDemo", "FindSceneManager")]
    public void StopWaitsForTheVideoKeepsTheCoverAndFreesTheCaptures(string scene, string manager)
    {
        var run = new HostRun(scene);
        string m = "send " + manager + " ";
        // Switching camera and taking a photo before the cameras exist must log no error and still
        // produce a photo.
        string early = run.Run(m + "OnChangeCameraBtnClick", m + "OnPhotoBtnClick", "frames 2");   // before the cameras are made
        Assert.DoesNotContain("[error]", early);
        Assert.Contains("showImage", early);
        int textures = Texture2D.alive;
        // A photo is taken during a recording, which is then stopped. The movie is 1.mp4, because
        // the early photo recorded nothing.
        string text = run.Run(m + "OnMovieBtnClick", "frames 2", m + "OnPhotoBtnClick", "frames 2", m + "OnMovieBtnClick", "frames 2");
        CoverIsItsOwn(text);
        Assert.Contains(", " + Path.Combine(run.DataPath, "ShareREC", "1.mp4") + ")", text);
        Assert.Equal(textures, Texture2D.alive);
    }

    [Fact]
    public void ScanCameraTogglesFrontAndBack()
    {
        var run = new HostRun("Scan");
        run.Run("frames 2");
        // The list is cleared after start-up, so only the calls from the two toggles are compared.
        Vuforia.CameraDevice.Calls.Clear();
        run.Run("click UI/ChangeCameraBtn", "click UI/ChangeCameraBtn");
        // Each toggle stops, deinitialises, initialises on the other camera and starts again:
        // front first, then back.
        Assert.Equal(new[] { "Stop", "Deinit", "Init(CAMERA_FRONT)", "Start", "Stop", "Deinit", "Init(CAMERA_BACK)", "Start" }, Vuforia.CameraDevice.Calls);
        Assert.True(Vuforia.CameraDevice.Instance.IsStarted);
    }

    [Fact]
    public void FrontCameraMirrorsThePlane()
    {
        var run = new HostRun("Play");
        run.Run("frames 2", "click UI/ChangeCameraBtn");
        Transform plane = Host.Find("ShowButtons/Plane").transform;
        // The front camera turns the plane to -90 degrees about x and flips its z scale to -0.7 on
        // device "Camera 1"; toggling back restores 90 degrees and 0.7.
        Assert.True(Quaternion.Angle(Quaternion.Euler(-90, 0, 0), plane.localRotation) < 0.1f);
        Assert.Equal(-0.7f, plane.localScale.z, 3);
        Assert.Equal("Camera 1", ShowButtons.Instance.camTexture.deviceName);
        run.Run("click UI/ChangeCameraBtn");
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 0), plane.localRotation) < 0.1f);
        Assert.Equal(0.7f, plane.localScale.z, 3);
    }
}

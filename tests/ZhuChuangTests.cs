/*
 * Plays the ZhuChuang time-of-day viewer scene through the host. Each test starts a fresh HostRun,
 * gives it two frames to start, then checks the model switching, the menu slides, the pinch zoom,
 * the camera orbit and the refresh and sound buttons. Models and Sprites are index-matched, so
 * button Sprites[k] belongs to model Models[k].
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The day-time viewer (scene ZhuChuang), played through the host.
public class ZhuChuangTests
{
    const string Btns = "UIMenuControl/Bkg/UIBtnSprites/";
    static readonly string[] Models = { "moring", "Noon", "Afternoon", "night" };
    static readonly string[] Sprites = { "Morning", "Noon", "Afternoon", "Night" };

    static Transform T(string path) { return Host.Find(path).transform; }
    /// <summary>
    /// The zoom is read as the x scale of ZhuChuangObj; the tests expect a uniform scale.
    /// </summary>
    static float Scale { get { return T("ZhuChuangObj").localScale.x; } }
    static ZhuChuangCam Cam { get { return Host.Find("CamFather/Camera").GetComponent<ZhuChuangCam>(); } }

    /// Asserts that only model i and its frame show.
    static void OnlyShown(int i)
    {
        for (int k = 0; k < 4; k++)
        {
            // Each model is checked together with the Frame under its own button, so both must
            // change as a pair.
            Assert.Equal(k == i, Host.Find("ZhuChuangObj/zhuchuang_" + Models[k]).activeSelf);
            Assert.Equal(k == i, Host.Find(Btns + Sprites[k] + "Sprite/Frame").activeSelf);
        }
    }

    [Fact]
    public void ModelsTakeTheLoadedShaderAndEachButtonShowsOnlyItsModel()
    {
        var run = new HostRun("ZhuChuang");
        run.Run("frames 2");
        foreach (string m in Models)
            Assert.Equal("SF_Basematerials", Host.Find("ZhuChuangObj/zhuchuang_" + m).GetComponent<MeshRenderer>().sharedMaterial.shader.name);
        OnlyShown(0);
        // The order includes index 1 twice in a row, so clicking the button that is already shown
        // must leave it shown.
        foreach (int i in new[] { 3, 1, 1, 2, 0 })
        {
            run.Run("click " + Btns + Sprites[i] + "Sprite", "frames 1");
            OnlyShown(i);
        }
    }

    [Fact]
    public void CustomButtonSlidesFirstMenuAwayThenSecondInAndPopupSlidesThemBack()
    {
        var run = new HostRun("ZhuChuang");
        // The two slides happen one after the other: first CustomizationSprite rises to y 466.5,
        // then 0.5 s later Bkg slides from x -412.86 to -225.86.
        run.Run("frames 2", "click UIMenuControl/CustomizationSprite", "wait 0.5");
        Assert.Equal(new Vector3(-412.86f, 466.5f, 0), T("UIMenuControl/CustomizationSprite").localPosition);
        Assert.Equal(new Vector3(-412.86f, 3, 0), T("UIMenuControl/Bkg").localPosition);
        run.Run("wait 0.5");
        Assert.Equal(new Vector3(-225.86f, 3, 0), T("UIMenuControl/Bkg").localPosition);

        // The popup plays the same steps in reverse: Bkg goes back to -412.86, then
        // CustomizationSprite slides to x -225.86.
        run.Run("click UIMenuControl/Bkg/PopueMenuSprite", "wait 0.5");
        Assert.Equal(new Vector3(-412.86f, 3, 0), T("UIMenuControl/Bkg").localPosition);
        Assert.Equal(new Vector3(-412.86f, 466.5f, 0), T("UIMenuControl/CustomizationSprite").localPosition);
        run.Run("wait 0.5");
        Assert.Equal(new Vector3(-225.86f, 466.5f, 0), T("UIMenuControl/CustomizationSprite").localPosition);
    }

    /// Two fingers spread (dx > 0) or close by dx a frame for n frames, then hold: a step past a bound is
    /// taken back on the next two-finger frame.
    static void Pinch(HostRun run, int dx, int n)
    {
        // The fingers start 280 px apart and the gap grows by 2·dx each frame, so Pinch(run, 3, 4)
        // ends at 304 px.
        for (int i = 0; i <= n; i++) run.Run(string.Format("touch {0} 360 {1} 360", 500 - i * dx, 780 + i * dx), "frames 1");
        run.Run("frames 2");
    }

    [Fact]
    public void PinchZoomsWithinOneToThree()
    {
        var run = new HostRun("ZhuChuang");
        run.Run("frames 2");
        Pinch(run, 3, 4);   // the first frame only takes the gap
        Assert.Equal(1.2f, Scale, 3);
        Pinch(run, 3, 60);
        // Sixty more spreading steps would overshoot, so the scale is held at exactly 3.
        Assert.Equal(3, Scale);
        run.Run("release", "frames 1");
        // Closing by 4 px a frame would shrink the gap to 40 px; the scale stops at exactly 1.
        Pinch(run, -2, 60);
        Assert.Equal(1, Scale);
    }

    [Fact]
    public void OneFingerDragTurnsTheCameraAndPitchIsHeldToMinus85ToMinus3()
    {
        var run = new HostRun("ZhuChuang");
        run.Run("frames 2");
        // The start pitch is -3, taken from the camera's own starting tilt.
        Assert.Equal(-3, Cam.Pitch);
        // 128 px at 320 dpi is 1.016 cm: 45.72 degrees of yaw
        run.Run("touch 640 360", "frames 1", "touch 704 360", "frames 1", "touch 768 320", "frames 2");
        Assert.Equal(45.72f, Cam.Yaw, 2);
        // The 40 px upward step lowers the pitch by 40/320·2.54·45 ≈ 14.29 degrees, to about
        // -17.29.
        Assert.Equal(-3 - 40 / 320f * 2.54f * 45, Cam.Pitch, 2);
        Assert.Equal(Quaternion.Euler(Cam.Pitch, Cam.Yaw, 0), T("CamFather/Camera").rotation);
        // The camera orbits the origin at distance 3, facing it.
        Assert.Equal(-3 * T("CamFather/Camera").forward, T("CamFather/Camera").position);
        // Dragging far past either end stops the pitch at -85 or at -3. The yaw stays the same
        // because x does not move.
        run.Run("touch 768 -2000", "frames 2");
        Assert.Equal(-85, Cam.Pitch);
        run.Run("touch 768 3000", "frames 2");
        Assert.Equal(-3, Cam.Pitch);
        Assert.Equal(45.72f, Cam.Yaw, 2);
    }

    [Fact]
    public void ACameraTiltedUpStartsAtItsOwnPitch()
    {
        var run = new HostRun("ZhuChuang");
        run.Run("rotate CamFather/Camera -10 0 0", "frames 2");
        Assert.Equal(-10, Cam.Pitch, 3);
    }

    [Fact]
    public void RefreshShowsMorningAtScaleOneAndSoundTogglesTheListener()
    {
        var run = new HostRun("ZhuChuang");
        run.Run("frames 2", "click " + Btns + "NightSprite");
        Pinch(run, 3, 4);
        // A refresh shows the morning model again and sets the zoom back to exactly 1, even after
        // the Night pick and a 1.2 pinch.
        run.Run("release", "send FindSceneManager OnRefreshBtnClick", "frames 1");
        OnlyShown(0);
        Assert.Equal(1, Scale);
        AudioListener listener = Host.Find("ZhuChuangCam").GetComponent<AudioListener>();
        // Each OnSoundSwitchBtnClick flips the enabled state of the AudioListener on ZhuChuangCam.
        run.Run("send FindSceneManager OnSoundSwitchBtnClick");
        Assert.False(listener.enabled);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick");
        Assert.True(listener.enabled);
    }
}

/*
 * Drives the SmartCar customiser scene through the host and checks the results on the scene
 * objects and on ThreeDManager.Self.brage. Each test builds a fresh run with Start and sends it
 * text commands such as clicks, waits and frame steps. UI holds the menu panels and Car holds the
 * car parts. The tests cover the sliding menus, the frame and body colours, the wheel, accessory
 * and wing pickers, the saved design, and door opening by double click.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// The car customiser (scene SmartCar), driven through the host.
public class SmartCarTests
{
    const string UI = "UISmartManager/", Car = "ThreeDManager/smart/";

    /// <summary>
    /// Each helper looks its object up again through Host.Find on every call, so it always reads
    /// the state after the last command.
    /// </summary>
    static bool Active(string path) { return Host.Find(path).activeSelf; }
    static string Mat(string path) { return Host.Find(path).GetComponent<Renderer>().sharedMaterial.name; }
    static float X(string path) { return Host.Find(path).transform.localPosition.x; }
    /// <summary>
    /// Builds a single click at screen point (x, y): move, press, one frame, release, one frame.
    /// Two of these back to back count as a double click.
    /// </summary>
    static string[] Click(float x, float y)
    {
        return new[] { "mouse " + x + " " + y, "mousedown", "frames 1", "mouseup", "frames 1" };
    }
    /// <summary>
    /// The three frames let the scene finish starting up before any test reads its state.
    /// </summary>
    static HostRun Start() { var run = new HostRun("SmartCar"); run.Run("frames 3"); return run; }

    [Fact]
    public void StartsOnWheelThreeAndTheRootMenuOpensTheSecondLevel()
    {
        var run = Start();
        // On a fresh scene only wheel W3 shows, and no accessory or wing is visible.
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => Active(Car + "CarWheel/W" + i)));
        Assert.DoesNotContain(true, Enumerable.Range(0, 4).Select(i => Active(Car + "CarTopAccessories/TA" + i)));
        Assert.DoesNotContain(true, Enumerable.Range(0, 3).Select(i => Active(Car + "CarWings/WL" + i)));
        // The 0.3 s wait lets the menu slide finish; FirstScrollView then sits at x 176 and its
        // show button is hidden.
        run.Run("click " + UI + "FirstScrollView/ButtenContShow", "wait 0.3");
        Assert.Equal(176, X(UI + "FirstScrollView"), 3);
        Assert.False(Active(UI + "FirstScrollView/ButtenContShow"));
        // PF2 in the first menu opens the wheel menu (FourthScrollView at x 217) and slides the
        // first menu back to x 0.
        run.Run("click " + UI + "FirstScrollView/PlanLeftScrollView/PF2", "wait 0.3");
        Assert.Equal(217, X(UI + "FourthScrollView"), 3);
        Assert.Equal(0, X(UI + "FirstScrollView"), 3);
    }

    [Fact]
    public void FramePaintsTheFrameWithFourColoursAndBodyThePanelsWithEight()
    {
        var run = Start();
        // PF0 in the third menu selects the frame, then M2 picks colour 2; the frame palette has
        // no M4, and panel B4 keeps the plain "Car" material.
        run.Run("click " + UI + "ThirdScrollView/PlanLeftScrollView/PF0", "frames 1", "click " + UI + "SecendScrollView/PlanDondView/M2");
        Assert.False(Active(UI + "SecendScrollView/PlanDondView/M4"));
        Assert.Equal("车身结构", Host.Find(UI + "SecendScrollView/Name").GetComponent<UILabel>().text);
        Assert.Equal("Color2 (Instance)", Mat(Car + "CarBody/B21"));
        Assert.Equal("Car", Mat(Car + "CarBody/B4"));
        // PF1 selects the body, where M7 exists, and M6 paints all four body panels with colour 6
        // while the frame part B21 keeps colour 2.
        run.Run("click " + UI + "ThirdScrollView/PlanLeftScrollView/PF1", "frames 1", "click " + UI + "SecendScrollView/PlanDondView/M6");
        Assert.True(Active(UI + "SecendScrollView/PlanDondView/M7"));
        foreach (string p in new[] { "B0/B16", "B1/B17", "B3/B18", "B4" }) Assert.Equal("Color6 (Instance)", Mat(Car + "CarBody/" + p));
        Assert.Equal("Color2 (Instance)", Mat(Car + "CarBody/B21"));
        ClassBrage b = ThreeDManager.Self.brage;
        // ClassBrage records both picks, so the design can be saved later.
        Assert.Equal(new[] { 2, 6 }, new[] { b.FrameColor, b.BodyColor });
    }

    [Fact]
    public void WheelPickerShowsOneWheelAtATime()
    {
        var run = Start();
        // Picking PF1 and then PF2 leaves only the last wheel shown, and brage.Whell holds its
        // index 2.
        run.Run("click " + UI + "FourthScrollView/PlanLeftScrollView/PF1", "click " + UI + "FourthScrollView/PlanLeftScrollView/PF2");
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => Active(Car + "CarWheel/W" + i)));
        Assert.Equal(2, ThreeDManager.Self.brage.Whell);
    }

    [Fact]
    public void AccessoryAndWingPickersShowAndColourThePickedPart()
    {
        var run = Start();
        // PF3 opens the accessory menu (FifthScrollView). Picking PF0 then PF1 leaves only TA1,
        // and M5 colours TA1 with PJ5 and its child C with PJ5M.
        run.Run("click " + UI + "FirstScrollView/PlanLeftScrollView/PF3", "click " + UI + "FifthScrollView/PlanLeftScrollView/PF0",
            "click " + UI + "FifthScrollView/PlanLeftScrollView/PF1", "click " + UI + "SecendTwoScrollView/PlanDondView/M5");
        Assert.False(Active(Car + "CarTopAccessories/TA0"));
        Assert.True(Active(Car + "CarTopAccessories/TA1"));
        Assert.Equal("鼠耳配件颜色选择", Host.Find(UI + "SecendTwoScrollView/Name").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "PJ5 (Instance)", "PJ5M (Instance)" }, new[] { Mat(Car + "CarTopAccessories/TA1"), Mat(Car + "CarTopAccessories/TA1/C") });
        // PF4 opens the wing menu (SixthScrollView). Its colour M3 uses the same
        // SecendTwoScrollView palette but paints only wing WL0 and its child W, so the accessory
        // keeps PJ5.
        run.Run("click " + UI + "FirstScrollView/PlanLeftScrollView/PF4", "click " + UI + "SixthScrollView/PlanLeftScrollView/PF0",
            "click " + UI + "SecendTwoScrollView/PlanDondView/M3");
        Assert.Equal(new[] { "PJ3 (Instance)", "PJ3M (Instance)" }, new[] { Mat(Car + "CarWings/WL0"), Mat(Car + "CarWings/WL0/W") });
        Assert.Equal("PJ5 (Instance)", Mat(Car + "CarTopAccessories/TA1"));
        ClassBrage b = ThreeDManager.Self.brage;
        Assert.Equal(new[] { 1, 5, 0, 3 }, new[] { b.Accessories, b.AccessoriesColor, b.Wings, b.WingsColor });
    }

    [Fact]
    public void SavedDesignComesBackAfterARefresh()
    {
        var run = Start();
        // The design is body colour 7, wheel 0 and wing 1 in colour 2, with the accessory left at
        // 0. After SaveButen, the camera is turned and the scene is refreshed.
        run.Run("click " + UI + "ThirdScrollView/PlanLeftScrollView/PF1", "frames 1", "click " + UI + "SecendScrollView/PlanDondView/M7",
            "click " + UI + "FourthScrollView/PlanLeftScrollView/PF0", "click " + UI + "FirstScrollView/PlanLeftScrollView/PF4",
            "click " + UI + "SixthScrollView/PlanLeftScrollView/PF1", "click " + UI + "SecendTwoScrollView/PlanDondView/M2",
            "click " + UI + "SecendTwoScrollView/SaveButen", "rotate MyCamera 20 30 0", "send FindSceneManager OnRefreshBtnClick", "frames 2");
        // The save writes the picks as JSON into config.txt under run.DataPath.
        Assert.Contains("\"BodyColor\":7,\"Accessories\":0,\"AccessoriesColor\":0,\"Wings\":1,\"WingsColor\":2,\"Whell\":0",
            File.ReadAllText(Path.Combine(run.DataPath, "config.txt")));
        Transform car = Host.Find(Car).transform, cam = Host.Find("MyCamera").transform;
        // After a refresh the car sits ten units along the camera's forward vector. Its rotation
        // is the camera's yaw of 30 with no pitch.
        Assert.True((car.position - cam.forward * 10).magnitude < 1e-3f);
        Assert.Equal(new Vector3(0, 30, 0).ToString(), car.eulerAngles.ToString());
        // A refresh puts the car back to its starting parts: W3, no wing, and body Color4.
        Assert.True(Active(Car + "CarWheel/W3") && !Active(Car + "CarWheel/W0") && !Active(Car + "CarWings/WL1"));
        Assert.Equal("Color4 (Instance)", Mat(Car + "CarBody/B4"));
        // PF2 in SeventhScrollView applies the saved design again: wheel W0, wing WL1, body Color7
        // and wing colour PJ2.
        run.Run("click " + UI + "SeventhScrollView/PlanLeftScrollView/PF2");
        Assert.True(Active(Car + "CarWheel/W0") && !Active(Car + "CarWheel/W3") && Active(Car + "CarWings/WL1"));
        Assert.Equal(new[] { "Color7 (Instance)", "PJ2 (Instance)" }, new[] { Mat(Car + "CarBody/B4"), Mat(Car + "CarWings/WL1") });
    }

    [Fact]
    public void RefreshWithoutATargetStillResetsTheMenus()
    {
        var run = Start();
        run.Run("click " + UI + "FirstScrollView/ButtenContShow", "wait 0.3");
        // With targetGo null, the refresh must still reset the menus: the first menu slides back
        // to 0 and its show button reappears.
        ThreeDManager.Self.targetGo = null;
        run.Run("send FindSceneManager OnRefreshBtnClick", "wait 0.3");
        Assert.Equal(0, X(UI + "FirstScrollView"), 3);
        Assert.True(Active(UI + "FirstScrollView/ButtenContShow"));
    }

    [Fact]
    public void DoubleClickOpensThenClosesTheDoorAndItsLamp()
    {
        var run = Start();
        Material lamp = Host.Find(Car + "CarBody/B1/LlightCar").GetComponent<Renderer>().sharedMaterial;
        Animation anim = Host.Find(Car).GetComponent<Animation>();
        // A double click on the door at (515, 360) plays Open0 at speed 2, sets the lamp's _flash
        // to 1 and plays the DoorOpen sound.
        run.Run(Click(515, 360).Concat(Click(515, 360)).ToArray());
        Assert.Equal(new[] { "Open0" }, anim.playing);
        Assert.Equal(2, anim["Open0"].speed);
        Assert.Equal(1, lamp.GetFloat("_flash"));
        Assert.Equal("DoorOpen", AudioSource.played.Last());
        // A second double click plays Close0. The lamp stays lit at 0.5 s and is off by 0.8 s,
        // when DoorClose has played.
        run.Run(new[] { "wait 1" }.Concat(Click(515, 360)).Concat(Click(515, 360)).ToArray());
        Assert.Equal(new[] { "Close0" }, anim.playing);
        run.Run("wait 0.5");
        Assert.Equal(1, lamp.GetFloat("_flash"));
        run.Run("wait 0.3");
        Assert.Equal(0, lamp.GetFloat("_flash"));
        Assert.Equal("DoorClose", AudioSource.played.Last());
    }

    [Fact]
    public void ClicksFurtherApartThanTheDelayAreNoDoubleClick()
    {
        var run = Start();
        // Two clicks 0.5 s apart are too far apart to count as a double click, so no animation
        // plays.
        run.Run(Click(640, 235).Concat(new[] { "wait 0.5" }).Concat(Click(640, 235)).ToArray());
        Assert.False(Host.Find(Car).GetComponent<Animation>().isPlaying);
        // A third click right after the second pairs with it and opens the part at (640, 235) with
        // Open2 at speed 3.
        run.Run(Click(640, 235));
        Assert.Equal(new[] { "Open2" }, Host.Find(Car).GetComponent<Animation>().playing);
        Assert.Equal(3, Host.Find(Car).GetComponent<Animation>()["Open2"].speed);
    }
}

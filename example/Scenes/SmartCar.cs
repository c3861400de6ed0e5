// The car customiser: the car tree ThreeDManager looks up, its swatches, the door colliders, the sound
// object and UISmartManager's eight sliding panels.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void SmartCar()
    {
        FindShell();
        GameObject cam = Obj("MyCamera", typeof(Camera));
        cam.tag = "MainCamera";

        // the car, 10 units in front of the camera
        Obj("ThreeDManager", typeof(ThreeDManager));
        GameObject car = Obj("ThreeDManager/smart", typeof(Animation));
        car.transform.position = new Vector3(0, 0, 10);
        // Four open and four close clips, each added under its own name, Open0 to Open3 and Close0
        // to Close3.
        Animation anim = car.GetComponent<Animation>();
        for (int i = 0; i < 4; i++)
        {
            anim.AddClip(new AnimationClip("Open" + i, 1), "Open" + i);
            anim.AddClip(new AnimationClip("Close" + i, 1), "Close" + i);
        }
        // Id 0 and 1 light the lamps under B1 and B0 (lightFlashL/R), so those doors carry them; 2 the back, 3 the roof glass
        string[] doors = { "B1", "B0", "B6", "B2" };
        // Door i gets doors[i], at[i] and Id i: B1 at x -2 is Id 0, B0 at x 2 is Id 1, B6 at y -2
        // is Id 2, B2 at y 2 is Id 3, in the car's local space.
        Vector3[] at = { new Vector3(-2, 0, 0), new Vector3(2, 0, 0), new Vector3(0, -2, 0), new Vector3(0, 2, 0) };
        for (int i = 0; i < 4; i++)
        {
            GameObject door = Obj("ThreeDManager/smart/CarBody/" + doors[i], typeof(BoxCollider), typeof(doubleClickOB));
            door.transform.localPosition = at[i];
            door.GetComponent<doubleClickOB>().Id = i;
        }
        // Paths ending in Car are lamps and get Lamp: B0/RlightCar, B1/LlightCar and
        // B6/BRlightCar; the other five get Car.
        foreach (string p in new[] { "B0/B16", "B1/B17", "B3/B18", "B4", "B21", "B0/RlightCar", "B1/LlightCar", "B6/BRlightCar" })
            SmartPaint(Obj("ThreeDManager/smart/CarBody/" + p, typeof(MeshRenderer)), p.EndsWith("Car") ? "Lamp" : "Car");
        for (int i = 0; i < 4; i++)
        {
            // W0 to W3 are bare, while TA0 to TA3 and their child C are painted Part.
            Obj("ThreeDManager/smart/CarWheel/W" + i);
            SmartPaint(Obj("ThreeDManager/smart/CarTopAccessories/TA" + i, typeof(MeshRenderer)), "Part");
            SmartPaint(Obj("ThreeDManager/smart/CarTopAccessories/TA" + i + "/C", typeof(MeshRenderer)), "Part");
        }
        for (int i = 0; i < 3; i++) SmartPaint(Obj("ThreeDManager/smart/CarWings/WL" + i, typeof(MeshRenderer)), "Part");
        SmartPaint(Obj("ThreeDManager/smart/CarWings/WL0/W", typeof(MeshRenderer)), "Part");
        // The swatches: M0 to M8 under Materials carry Color0 to Color8, and M0 to M7 under
        // PJMaterials carry PJ0 to PJ7, each with a child M named PJ0M to PJ7M.
        for (int i = 0; i < 9; i++) SmartPaint(Obj("ThreeDManager/Materials/M" + i, typeof(MeshRenderer)), "Color" + i);
        for (int i = 0; i < 8; i++)
        {
            SmartPaint(Obj("ThreeDManager/PJMaterials/M" + i, typeof(MeshRenderer)), "PJ" + i);
            SmartPaint(Obj("ThreeDManager/PJMaterials/M" + i + "/M", typeof(MeshRenderer)), "PJ" + i + "M");
        }

        GameObject sound = Obj("Y_S_Aoudio", typeof(AudioSource), typeof(AudioSource), typeof(Y_S_Aoudio));
        Y_S_Aoudio y = sound.GetComponent<Y_S_Aoudio>();
        AudioSource[] sources = sound.GetComponents<AudioSource>();
        // Two AudioSources on the one object, taken in the order GetComponents returns them: the
        // first becomes efxSource, the second musicSource.
        y.efxSource = sources[0]; y.musicSource = sources[1];
        y.audioClip = new[] { new AudioClip("DoorOpen", 1), new AudioClip("DoorClose", 1), new AudioClip("Glass", 1), new AudioClip("BackClose", 1) };

        // each panel: its buttons and labels; the colour panels' M0..M7 carry the colour in their names
        Obj("UISmartManager", typeof(UISmartManager));
        // Only FirstScrollView gets an extra object, ButtenContShow; ContView has no buttons.
        SmartPanel("FirstScrollView", typeof(FirstScrollView), 5, "ButtenContShow");
        SmartPanel("ThirdScrollView", typeof(ThirdScrollView), 2);
        SmartPanel("FourthScrollView", typeof(FourthScrollView), 4);
        SmartPanel("FifthScrollView", typeof(FifthScrollView), 4);
        SmartPanel("SixthScrollView", typeof(SixthScrollView), 3);
        SmartPanel("SeventhScrollView", typeof(SeventhScrollView), 4);
        SmartPanel("ContView", typeof(ContView), 0);
        foreach (string p in new[] { "SecendScrollView", "SecendTwoScrollView" })
        {
            Obj("UISmartManager/" + p + "/SaveButen");
            Obj("UISmartManager/" + p + "/Name", typeof(UILabel));
            for (int i = 0; i < 8; i++) Obj("UISmartManager/" + p + "/PlanDondView/M" + i);
            // Each Secend panel's script is chosen by its name.
            Obj("UISmartManager/" + p, typeof(UIPanel), p == "SecendScrollView" ? typeof(SecendScrollView) : typeof(SecendTwoScrollView));
        }
    }

    /// <summary>
    /// Sets sharedMaterial, so no per-renderer copy is made; only the material's name tells the
    /// swatches apart, as all use the Standard shader.
    /// </summary>
    static void SmartPaint(GameObject go, string material)
    {
        go.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = material };
    }

    /// <summary>
    /// Builds ButtenContHide, the optional extra, buttons PF0 to PF(n-1) under PlanLeftScrollView,
    /// and last the panel with its view script: ThirdScrollView with 2 gets PF0 and PF1.
    /// </summary>
    static void SmartPanel(string name, System.Type view, int buttons, string extra = null)
    {
        string path = "UISmartManager/" + name + "/";
        Obj(path + "ButtenContHide");
        if (extra != null) Obj(path + extra);
        for (int i = 0; i < buttons; i++) Obj(path + "PlanLeftScrollView/PF" + i);
        Obj("UISmartManager/" + name, typeof(UIPanel), view);
    }
}

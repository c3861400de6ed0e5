// The maze: migong_UIController and its UIs, the player and its camera, the papers, the box with its walls
// and chest, the spikes, the exit, TouchMove on a FingerMotionDetector and the audio controller (Y_Aoudio).
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void migong()
    {
        // The controller sits on UIRoot, and every screen it switches is a child of UIRoot.
        migong_UIController ui = Obj("UIRoot", typeof(UIPanel), typeof(migong_UIController)).GetComponent<migong_UIController>();
        ui.startUI = Obj("UIRoot/StartUI");
        ui.mainUI = Obj("UIRoot/MainUI");
        ui.stopUI = Obj("UIRoot/StopUI");
        ui.winUI = Obj("UIRoot/WinUI");
        ui.dieUI = Obj("UIRoot/DieUI");
        ui.miniMapUI = Obj("UIRoot/MiniMap", typeof(UITexture), typeof(Minimap));
        ui.winTime = Obj("UIRoot/WinUI/WinTime", typeof(UILabel)).GetComponent<UILabel>();
        UISprite[] num = new UISprite[4];
        // The four time digits, Num1 to Num4, start as pic_0 and fill num1_sprite to num4_sprite
        // in order.
        for (int i = 0; i < 4; i++) { num[i] = Obj("UIRoot/MainUI/Time/Num" + (i + 1), typeof(UISprite)).GetComponent<UISprite>(); num[i].spriteName = "pic_0"; }
        ui.num1_sprite = num[0]; ui.num2_sprite = num[1]; ui.num3_sprite = num[2]; ui.num4_sprite = num[3];
        for (int i = 1; i <= 2; i++)
        {
            ItemClick item = Obj("UIRoot/MainUI/Item" + i, typeof(UISprite), typeof(BoxCollider), typeof(ItemClick)).GetComponent<ItemClick>();
            item.paper = Obj("UIRoot/MainUI/Item" + i + "/Paper", typeof(UISprite));
            item.key = Obj("UIRoot/MainUI/Item" + i + "/Key", typeof(UISprite));
            // Each item slot starts with its paper and key hidden.
            item.paper.SetActive(false); item.key.SetActive(false);
        }
        ui.paper1 = Obj("UIRoot/MainUI/Item1/Paper"); ui.key1 = Obj("UIRoot/MainUI/Item1/Key");
        ui.paper2 = Obj("UIRoot/MainUI/Item2/Paper"); ui.key2 = Obj("UIRoot/MainUI/Item2/Key");
        // Start toggles startUI; Stop and Continue both toggle the same stopUI.
        MigongButton("StartUI/Start", ui, "ToggleUI", ui.startUI);
        MigongButton("MainUI/Stop", ui, "ToggleUI", ui.stopUI);
        MigongButton("StopUI/Continue", ui, "ToggleUI", ui.stopUI);
        // Every Restart button calls ReloadScene with no parameter.
        foreach (string p in new[] { "StopUI", "WinUI", "DieUI" }) MigongButton(p + "/Restart", ui, "ReloadScene", null);
        // Only StartUI and MainUI are left active at load.
        foreach (GameObject g in new[] { ui.stopUI, ui.winUI, ui.dieUI, ui.miniMapUI }) g.SetActive(false);

        // the player walks the xz plane (no floor here, so no gravity); the camera follows 0.3 above it
        GameObject cam = Obj("Camera", typeof(Camera), typeof(AudioListener));
        // Tagged MainCamera so Camera.main returns it.
        cam.tag = "MainCamera";
        GameObject player = Obj("Player", typeof(Rigidbody), typeof(BoxCollider), typeof(SimpleMove));
        player.tag = "Player";
        player.GetComponent<Rigidbody>().useGravity = false;
        player.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        SimpleMove move = player.GetComponent<SimpleMove>();
        move.moveSpeed = 2; move.mainCamera = cam.transform;
        // TouchMove gets the same player and the same speed 2 as SimpleMove.
        TouchMove touch = Obj("FingerGestures", typeof(FingerMotionDetector), typeof(TouchMove)).GetComponent<TouchMove>();
        touch.player = player.transform; touch.moveSpeed = 2;

        // along +z: the two papers, the box between its walls, the exit; the spikes off to +x, along z from -0.5 to 2.5
        MigongTrigger("Maze/Paper1", 0, 2, typeof(PaperTrigger)).GetComponent<PaperTrigger>().paperSound = new AudioClip("paper", 0.5f);
        MigongTrigger("Maze/Paper2", 0, 4, typeof(PaperTrigger)).GetComponent<PaperTrigger>().paperSound = new AudioClip("paper", 0.5f);
        BoxTrigger box = MigongTrigger("Maze/BoxTrigger", 0, 6, typeof(BoxTrigger)).GetComponent<BoxTrigger>();
        box.boxSound = new AudioClip("box", 1);
        box.walls = new[] { Obj("Maze/Wall1", typeof(BoxCollider)), Obj("Maze/Wall2", typeof(BoxCollider)) };
        // Wall1 stands to the left at z 6 and Wall2 to the right at z 7, with the chest behind
        // them at x 1, z 8.
        box.walls[0].transform.position = new Vector3(-1, 0, 6); box.walls[1].transform.position = new Vector3(1, 0, 7);
        foreach (GameObject w in box.walls) w.tag = "Wall";
        box.texture = Obj("Maze/Chest", typeof(MeshRenderer));
        box.texture.transform.position = new Vector3(1, 0, 8);
        GameObject spikes = MigongTrigger("Maze/Spikes", 3, 1, typeof(SpikeTrigger));
        spikes.GetComponent<SpikeTrigger>().failSound = new AudioClip("fail", 1);
        spikes.GetComponent<BoxCollider>().size = new Vector3(1, 1, 3);
        MigongTrigger("Maze/Exit", 0, 10, typeof(GameOver)).GetComponent<GameOver>().winSound = new AudioClip("win", 2);

        // Only added here; the returned controller is not used.
        AudioController();
    }

    /// <summary>
    /// Adds a UIButton whose onClick calls the named method on ui; a given arg is passed as the
    /// delegate's one object parameter, and a null arg adds none.
    /// </summary>
    static void MigongButton(string path, migong_UIController ui, string method, GameObject arg)
    {
        var d = new EventDelegate(ui, method);
        if (arg != null) d.parameters = new[] { new EventDelegate.Parameter { obj = arg } };
        Obj("UIRoot/" + path, typeof(UISprite), typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>().onClick.Add(d);
    }

    static GameObject MigongTrigger(string path, float x, float z, System.Type script)
    {
        // Every trigger is a box collider set as a trigger at height 0, with its script; it is
        // returned so the caller can fill the script's fields.
        GameObject g = Obj(path, typeof(BoxCollider), script);
        g.GetComponent<BoxCollider>().isTrigger = true;
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }
}

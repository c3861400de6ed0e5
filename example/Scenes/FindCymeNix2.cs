// The mascot: the Player (Animator, EVLENORAnimatorController, XSimpleTouch) with its hand props, animated
// props, effects and faces, in front of the main camera at (0, 1, -5); the snack (yajia) and the broken glass
// under UI Root; the tips; AudioList; the audio controller (Y_Aoudio); FindSceneManager and EVLENORRefresh.
// On screen the Player's body is about (640, 360), the hand ball (790, 360) and the drink (490, 360).
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void FindCymeNix2()
    {
        GameObject cam = Obj("Main Camera", typeof(Camera), typeof(AudioListener));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1, -5);
        FindShell();
        AudioController();
        foreach (string s in new[] { "drink", "break", "breath", "glassBreak", "kick", "shootFly", "shootStart" })
        {
            AudioSource a = Obj("AudioList/" + s, typeof(AudioSource)).GetComponent<AudioSource>();
            a.clip = new AudioClip(s, 1); a.playOnAwake = false;
        }
        Obj("PlayerSpawn");
        Obj("EVLENORRefresh", typeof(EVLENORRefresh));

        // the mascot: its animator moves through the states its triggers and bools name
        GameObject player = Obj("Player", typeof(Animator), typeof(BoxCollider), typeof(EVLENORAnimatorController), typeof(XSimpleTouch));
        player.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        player.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        Animator anim = player.GetComponent<Animator>();
        anim.AddState("idle", 2, true);
        anim.AddState("kick", 2, false, "idle");
        anim.AddState("drink", 3, false, "idle");
        anim.AddState("tired", 2, true);
        anim.AddState("smell", 2, true);
        anim.AddState("eat", 3, false, "shoot");
        anim.AddState("shoot", 3, false, "tired");
        foreach (string t in new[] { "kick", "drink", "smell" }) anim.AddTransition(null, t, t);
        anim.AddTransition("idle", "tired", "tired");
        anim.AddTransition("tired", "idle", "tired", false);
        anim.AddTransition("smell", "eat", "canEat");
        string hand = "Player/Character1_Ctrl_Reference/Character1_Ctrl_";
        foreach (string p in new[] { "RightWristEffector/ball", "LeftWristEffector/drink" })
        {
            SphereCollider c = Obj(hand + p, typeof(SphereCollider)).GetComponent<SphereCollider>();
            c.radius = 0.2f;
            c.transform.position = new Vector3(p[0] == 'R' ? 1.2f : -1.2f, 1, 0);
        }
        Obj("Player/default004/FX_Ball");
        Obj("Player/default005");
        foreach (string m in new[] { "FX_Start/FX_Start", "fx_mat", "face/face_a1", "face/face_a2", "face/face_a3", "face/face_b1", "face/face_b2", "face/face_b3", "face/face_c" })
            Obj("Player/" + m, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial.name = m.Substring(m.LastIndexOf('/') + 1);
        Obj("Player/polySurface2", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterial.name = "body";

        Obj("UI Root/Broken");
        Obj("UI Root/yajia", typeof(UIEventListener)).transform.localPosition = new Vector3(300, -200, 0);
        foreach (string t in new[] { "tip1", "tip2", "tip3" }) Obj(t);
    }
}

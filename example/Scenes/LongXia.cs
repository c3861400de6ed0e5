// The lobster scenes. ScanLongXiaJie: the tale (LongXiaStateManage) with the gate, the water, the big lobster
// (Animator: idle, then "show" while Trigger0 is set), the plate, the standing area, the little lobsters, the
// effects and sounds; LongXiaCam at (0, 0, -10) looks at the water (screen 640, 360) and the plate (3, 0, 0:
// screen 827, 360). FindLongXiaJie: two lobsters for the photo, LongXiaOne at (-2, 0, 0) (screen 515, 360)
// and LongXiaTwo at (2, 0, 0) (screen 765, 360); nothing at (640, 600). Both have FindSceneManager.
using UnityEngine;

public static partial class Scenes
{
    static void LongXiaShell()
    {
        FindShell();
        GameObject cam = Obj("LongXiaCam", typeof(Camera), typeof(AudioListener));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
    }

    static Animation LxClip(string path, string clip, float length)
    {
        Animation a = Add<Animation>(path);
        a.clip = new AnimationClip(clip, length);
        a.playAutomatically = false;
        return a;
    }

    static AudioSource LxSound(string path, string clip, bool onAwake)
    {
        AudioSource s = Add<AudioSource>(path);
        s.clip = new AudioClip(clip, 2);
        s.playOnAwake = onAwake;
        return s;
    }

    [Scene]
    static void ScanLongXiaJie()
    {
        LongXiaShell();
        Obj("Root/OBJ/GateHead");
        LxSound("Root/OBJ/Water", "water", true).loop = true;
        Add<BoxCollider>("Root/OBJ/Water").size = new Vector3(4, 1, 4);
        Animator big = Add<Animator>("Root/OBJ/dalongxai");
        big.AddState("idle", 1, true);
        big.AddState("show", 12);
        big.AddTransition("idle", "show", "Trigger0");
        Add<LobsterAnimatorControl>("Root/OBJ/dalongxai");
        LxClip("Root/OBJ/Panzi", "panzi", 1);
        Add<BoxCollider>("Root/OBJ/Panzi").transform.position = new Vector3(3, 0, 0);
        Obj("Root/OBJ/StandingArea");
        LxClip("Root/OBJ/LittleLobster", "fly", 2);
        LxClip("Root/OBJ/LittleLobster_1", "fly2", 2);
        Obj("Root/EFFECT/pic_text01");
        Obj("Root/EFFECT/pic_text02");
        Add<ParticleSystem>("Root/EFFECT/FX_water").loop = false;
        LxSound("Root/EFFECT/FX_hit", "hit", true);
        Obj("Root/EFFECT/FX_boom");
        foreach (string s in new[] { "waterfallSound", "wavetailSound", "angerSound", "boomSound" }) LxSound("Root/AUDIO/" + s, s, false);
        Obj("LongXiaStateManage", typeof(LongXiaStateManage));
    }

    [Scene]
    static void FindLongXiaJie()
    {
        LongXiaShell();
        for (int i = 1; i <= 2; i++)
        {
            GameObject lob = Obj(i == 1 ? "LongXiaOne" : "LongXiaTwo", typeof(BoxCollider), typeof(PhotoLongXia));
            lob.transform.position = new Vector3(i == 1 ? -2 : 2, 0, 0);
            lob.GetComponent<PhotoLongXia>().enabled = false;
            Obj(lob.name + "/longxiaTex" + i, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterial.name = "regular";
            Obj("OriTransform" + i);
        }
        Obj("RegularMat", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial.name = "regular";
        Obj("OutlineMat", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial.name = "outline";
        Obj("PhotoLobSelectCtrl", typeof(PhotoLobSelectCtrl));
    }
}

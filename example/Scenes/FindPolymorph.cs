// The polymorph spell: Guldan (Animation Idle/precast/castoff, AudioSource, collider) at the origin, seen by
// GuldanCam from (0, 1, -10), so a mouse press at the screen's centre (640, 360) hits him; the siphon effect
// and its sound; the cast bar (the sheep icon MagicCastBar and the MagicCastTime label) under UI Root; the
// polymorph effect; the Sheep (AnimalStatus); camTexture; the main camera's music; FindSceneManager with
// ShowButtons.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void FindPolymorph()
    {
        GameObject cam = Obj("Main Camera", typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        AudioSource music = cam.GetComponent<AudioSource>();
        music.clip = new AudioClip("bgm", 60); music.loop = true; music.Play();
        FindShell();
        Obj("camTexture", typeof(MeshRenderer));
        Obj("GuldanCam", typeof(Camera)).transform.position = new Vector3(0, 1, -10);

        GameObject guldan = Obj("Guldan", typeof(Animation), typeof(AudioSource), typeof(BoxCollider));
        guldan.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        guldan.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        Animation anim = guldan.GetComponent<Animation>();
        anim.AddClip(new AnimationClip("Idle", 2) { wrapMode = WrapMode.Loop }, "Idle");
        anim.AddClip(new AnimationClip("precast", 3.5f), "precast");
        anim.AddClip(new AnimationClip("castoff", 1.2f), "castoff");
        AudioSource voice = guldan.GetComponent<AudioSource>();
        voice.playOnAwake = false; voice.clip = new AudioClip("guldan_anger", 2);

        // the anger effect's sound, set on the prefab as its Inspector does; played by the code, not on awake
        AudioSource anger = Resources.Load<GameObject>("Prefabs/PolymorphPrefabs/AngerEffect").GetComponent<AudioSource>();
        anger.playOnAwake = false; anger.clip = new AudioClip("anger_shake", 1);

        Obj("SpiritSiphonEffect", typeof(ParticleRenderer), typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip("siphon", 2);
        Obj("UI Root/MagicCastBkg/MagicCastTime", typeof(UILabel));
        Obj("UI Root/MagicCastBkg/MagicCastBar", typeof(UISprite)).GetComponent<UISprite>().spriteName = "sheep";
        // added before their clips are set, so that only a later enable plays them
        Obj("PolymorphEffect", typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip("polymorph", 1.5f);
        GameObject sheep = Obj("Sheep", typeof(AudioSource), typeof(AnimalStatus));
        sheep.GetComponent<AudioSource>().playOnAwake = false;
        sheep.GetComponent<AudioSource>().clip = new AudioClip("baa", 1);
        Obj("GuldanPlay", typeof(GuldanPlay));
    }
}

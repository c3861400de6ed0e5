// The scenes the host can load: each builds, in code, the few objects, components and field values
// that its scripts look up, as Unity would load them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// Marks a builder in Scenes: the scene takes the method's name.
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute { }

public static partial class Scenes
{
    public static void Register()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            if (m.IsDefined(typeof(SceneAttribute), false))
                SceneManager.Register(m.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
    }

    /// Makes the object at PATH (and the parents it needs) with the given components.
    public static GameObject Obj(string path, params Type[] components)
    {
        Transform parent = null;
        foreach (string part in path.Split('/'))
        {
            Transform t = parent != null ? parent.Find(part) : null;
            if (t == null)
            {
                foreach (GameObject g in Engine.AllObjects())
                    if (parent == null && g.transform.parent == null && g.name == part) t = g.transform;
            }
            if (t == null) { t = new GameObject(part).transform; t.SetParent(parent, false); }
            parent = t;
        }
        foreach (Type c in components) parent.gameObject.AddComponent(c);
        return parent.gameObject;
    }

    /// Makes the object at PATH with the component T and gives that component.
    public static T Add<T>(string path) where T : Component { return (T)Obj(path, typeof(T)).GetComponent(typeof(T)); }

    /// A Find scene's shell: FindSceneManager with ShowButtons and its camera Plane.
    static void FindShell()
    {
        Obj("FindSceneManager", typeof(FindSceneManager), typeof(ShowButtons));
        Obj("FindSceneManager/Plane", typeof(MeshRenderer));
    }

    /// The audio controller: Y_Aoudio with its effect source and its looping music.
    static Y_Aoudio AudioController()
    {
        GameObject audio = Obj("AudioController", typeof(AudioSource), typeof(AudioSource), typeof(Y_Aoudio));
        Y_Aoudio y = audio.GetComponent<Y_Aoudio>();
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        y.efxSource = sources[0]; y.musicSource = sources[1];
        y.efxSource.playOnAwake = false;
        y.musicSource.clip = new AudioClip("bgm", 60); y.musicSource.loop = true;
        return y;
    }

    [Scene]
    static void Sandbox()
    {
        Obj("Spinner", typeof(righbody));
        Obj("Coin", typeof(gold));
        // the touch, camera and debug helpers: the main camera 10 in front of the origin, draggable boxes below it
        GameObject cam = Obj("Main Camera", typeof(Camera), typeof(EnableCameraDepthInForward));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject model = Obj("Model");
        tuch byTouch = Obj("TuchTouch", typeof(tuch)).GetComponent<tuch>();
        byTouch.controlType = ControlType.touchControl;
        foreach (tuch t in new[] { Obj("Tuch", typeof(BoxCollider), typeof(tuch)).GetComponent<tuch>(), byTouch })
        {
            t.rotTarget = t.transform;
            t.rotSpeedScalar = 1;
            t.transform.position = new Vector3(-3, -2, 0);
        }
        Obj("Follow", typeof(BoxCollider), typeof(followTex)).transform.position = new Vector3(3, -2, 0);
        Obj("LookCamera", typeof(DragRecognizer), typeof(globalCameraLook)).GetComponent<globalCameraLook>().Target = model.transform;
        GameObject acc = Obj("Acc", typeof(UILabel), typeof(AccelerationHandler));
        acc.GetComponent<AccelerationHandler>().accelerationLb = acc.GetComponent<UILabel>();
        Obj("Canvas/Text", typeof(UnityEngine.UI.Text));
        Obj("Timer", typeof(tex));
        Obj("longjuanfeng");
        Obj("Tap", typeof(TapRecognizer), typeof(TapTutorial));
        Obj("Debug", typeof(DebugOnGUI), typeof(TouchController)).GetComponent<TouchController>().targetGo = model;
        Obj("Clear/Box", typeof(BoxCollider));
        Obj("Clear/Ball", typeof(SphereCollider));
        Obj("Clear", typeof(ClearCollider));
        // an FXMaker effect that linked a detached object; its flash must never show
        NcDetachObject.Create(Obj("Effect", typeof(EffectScriptSample)), Obj("Link", typeof(EffectScriptSample)));
        GameObject flash = Obj("Link/Flash");
        flash.SetActive(false);
        flash.AddComponent<NcDontActive>();
        LogCapturer log = Obj("LogCapturer", typeof(LogCapturer)).GetComponent<LogCapturer>();
        log.viewObj = Obj("LogCapturer/View");
        log.confirmBtn = Obj("LogCapturer/View/Confirm", typeof(BoxCollider));
        log.scrollBar = Obj("LogCapturer/View/ScrollBar");
        log.contentLb = Obj("LogCapturer/View/Content", typeof(UILabel)).GetComponent<UILabel>();
        log.stackTraceLb = Obj("LogCapturer/View/StackTrace", typeof(UILabel)).GetComponent<UILabel>();
        log.logWindow = Obj("LogCapturer/LogWindow");
        log.logList = Obj("LogCapturer/LogWindow/List", typeof(UILabel), typeof(UITextList)).GetComponent<UITextList>();
        log.logList.textLabel = log.logList.GetComponent<UILabel>();
        log.TestBtn = Obj("LogCapturer/TestBtn", typeof(BoxCollider));
        SimpleProgressBar bar = Obj("Bar", typeof(SimpleProgressBar)).GetComponent<SimpleProgressBar>();
        bar.barImage = Obj("Bar/Sprite", typeof(UISprite)).GetComponent<UISprite>();
        bar.textureBar = Obj("Bar/Texture", typeof(UITexture)).GetComponent<UITexture>();
        bar.text = Obj("Bar/Text", typeof(UILabel)).GetComponent<UILabel>();
        Tip tip = Obj("Tip", typeof(UISprite), typeof(TweenAlpha), typeof(Tip)).GetComponent<Tip>();
        tip.lb = Obj("Tip/Label", typeof(UILabel)).GetComponent<UILabel>();
        TweenAlpha fade = tip.GetComponent<TweenAlpha>();
        fade.from = 0; fade.enabled = false;
        tip.gameObject.SetActive(false);
    }
}

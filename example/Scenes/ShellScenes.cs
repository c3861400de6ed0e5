// The AR shell's scenes: Scan, Play, a plain Find scene (FindDemo), and Redirect, the empty scene Play's
// back button goes to, wired as the Inspector would.
using Assets.scripts.UI.Find;
using UnityEngine;
using Vuforia;

/// What a target scene brings into a shell scene: it registers itself for refresh and sound, as the
/// project's target scripts do, and logs each call.
public class ShellTarget : MonoBehaviour, IRefresh, ISound
{
    /// <summary>
    /// Registers with whichever scene manager exists; both are checked because the same Target
    /// object is placed in Scan and in FindDemo.
    /// </summary>
    void Start()
    {
        if (ScanSceneManager.Instance != null) { ScanSceneManager.Instance.IRefreshImpl = this; ScanSceneManager.Instance.ISoundImpl = this; }
        if (FindSceneManager.Instance != null) { FindSceneManager.Instance.IRefreshImpl = this; FindSceneManager.Instance.ISoundImpl = this; }
    }
    /// <summary>
    /// Logs the object's name, so the Target in these scenes prints Target: Refresh.
    /// </summary>
    public void Refresh() { Debug.Log(name + ": Refresh"); }
    public void SoundSwitch() { Debug.Log(name + ": SoundSwitch"); }
}

public static partial class Scenes
{
    /// <summary>
    /// Shared by Scan, Play and FindDemo so each builds its music and camera view the same way.
    /// </summary>
    static class ShellParts
    {
        public static AudioSource Music()
        {
            // One looping BgMusic source per scene, handed to each component that holds bgMusic.
            AudioSource music = Add<AudioSource>("BgMusic");
            music.clip = new AudioClip("bgMusic", 60);
            music.loop = true;
            return music;
        }

        /// The rear camera's background plane under ShowButtons, and a model in front of the camera.
        public static GameObject CameraView(Vector3 modelPosition)
        {
            Obj("ShowButtons", typeof(ShowButtons));
            Transform plane = Obj("ShowButtons/Plane", typeof(MeshRenderer)).transform;
            plane.localEulerAngles = new Vector3(90, 0, 0);
            plane.localScale = new Vector3(1.33f, 1, 0.7f);
            GameObject model = Obj("Model", typeof(BoxCollider));
            model.transform.position = modelPosition;
            return model;
        }
    }

    [Scene]
    static void Scan()
    {
        // One ARCamera object serves as the manager's VuforiaBehaviour and selection Camera, as
        // TargetManager's recCamera and as ButtonHandler's myCamera.
        GameObject cam = Obj("ARCamera", typeof(Camera), typeof(VuforiaBehaviour));
        cam.tag = "MainCamera";
        AudioSource music = ShellParts.Music();
        ScanSceneManager m = Add<ScanSceneManager>("ScanSceneManager");
        m.vuforiaBehaviour = cam.GetComponent<VuforiaBehaviour>();
        m.selectionCamera = cam.GetComponent<Camera>();
        m.bgMusic = music;
        m.descLb = Add<UILabel>("UI/DescLb");
        // TargetManager shares the ScanSceneManager object.
        Add<TargetManager>("ScanSceneManager").recCamera = cam;
        // The Target's ShellTarget registers with ScanSceneManager.Instance at Start.
        Obj("Target", typeof(ShellTarget));

        // ButtonHandler and ScanSceneUIManager both sit on the UI object; the same music source
        // goes to ButtonHandler and the manager.
        ButtonHandler b = Add<ButtonHandler>("UI");
        b.filePath = Add<UILabel>("UI/FilePath");
        b.backBtn = Obj("UI/BackBtn");
        b.changeCameraBtn = Obj("UI/ChangeCameraBtn");
        b.soundSwitchBtn = Obj("UI/SoundSwitchBtn", typeof(UISprite));
        b.commentSwitchBtn = Obj("UI/CommentSwitchBtn");
        b.refreshBtn = Obj("UI/RefreshBtn");
        b.photoBtn = Obj("UI/PhotoBtn");
        b.movieBtn = Obj("UI/MovieBtn", typeof(UISprite));
        b.stopMovieBtn = Obj("UI/StopMovieBtn");
        b.thumbTexture = Add<UITexture>("UI/ThumbTexture");
        b.movieFlag = Obj("UI/ThumbTexture/MovieFlag");
        b.movieFlag.SetActive(false);
        b.bgMusic = music;
        b.myCamera = cam;
        b.movieRecordTimeLb = Add<UILabel>("UI/MovieRecordTime");
        b.movieRecordProgressBar = Add<SimpleProgressBar>("UI/ProgressBar");
        b.movieRecordProgressBar.barImage = Add<UISprite>("UI/ProgressBar/Bar");
        b.movieRecordProgressBar.text = Add<UILabel>("UI/ProgressBar/Text");
        b.tip = Add<Tip>("UI/Tip");
        b.tip.lb = Add<UILabel>("UI/Tip/Label");
        // The tip gets a TweenAlpha and starts hidden.
        Obj("UI/Tip", typeof(TweenAlpha)).SetActive(false);

        ScanSceneUIManager ui = Add<ScanSceneUIManager>("UI");
        ui.toolViewBg = Obj("UI/ToolViewBg");
        ui.scanUI = Obj("UI/ScanUI");
        ui.lineTP = Add<TweenPosition>("UI/ScanUI/Line");
        // The scan line sweeps from y 300 down to y -300 every 2 seconds, over and over.
        ui.lineTP.from = new Vector3(0, 300, 0);
        ui.lineTP.to = new Vector3(0, -300, 0);
        ui.lineTP.duration = 2;
        ui.lineTP.style = UITweener.Style.Loop;
    }

    [Scene]
    static void Play()
    {
        GameObject cam = Obj("Camera", typeof(Camera), typeof(GyroController));
        cam.tag = "MainCamera";
        AudioSource music = ShellParts.Music();
        GameObject model = ShellParts.CameraView(new Vector3(0, -5, 0));   // the gyro camera looks down from a phone lying flat
        Animator anim = Add<Animator>("Model");
        anim.AddState("Idle", 1, true);
        TapHandler tap = Add<TapHandler>("Model");
        tap.animator = anim;
        tap.fsmName = new[] { "idle", "open", "close" };
        // Each FSM name gets a transition named by capitalising it, idle to Idle, open to Open,
        // close to Close, with null as the first argument.
        foreach (string s in tap.fsmName) anim.AddTransition(null, char.ToUpper(s[0]) + s.Substring(1), s);
        // TouchController and PlaySceneManager point at the same model.
        Add<TouchController>("TouchController").targetGo = model;
        // A tap on Gestures is sent as OnTapGesture; a ScreenRaycaster shares the object.
        TapRecognizer modelTap = Add<TapRecognizer>("Gestures");
        modelTap.EventMessageName = "OnTapGesture";
        Obj("Gestures", typeof(ScreenRaycaster));

        PlaySceneManager m = Add<PlaySceneManager>("PlaySceneManager");
        m.bgMusic = music;
        m.model = model;
        m.myCamera = cam;

        PlaySceneUIManager ui = Add<PlaySceneUIManager>("UI");
        ui.backBtn = Obj("UI/BackBtn");
        ui.changeCameraBtn = Obj("UI/ChangeCameraBtn");
        ui.refreshBtn = Obj("UI/RefreshBtn");
        ui.photoMovieBtn = Obj("UI/PhotoMovieBtn");
        ui.magicBtn = Obj("UI/MagicBtn");
        ui.chooseModelBtn = Obj("UI/ChooseModelBtn");
        ui.dialog = Obj("UI/Dialog");
        ui.closeBtn = Obj("UI/TemplateBottomBg/View/CloseBtn");
        ui.templateBottomBgGo = Obj("UI/TemplateBottomBg");
        Add<TemplateBottomBg>("UI/TemplateBottomBg").viewObj = Obj("UI/TemplateBottomBg/View");
        // The template view starts hidden.
        Obj("UI/TemplateBottomBg/View").SetActive(false);
        // A tap and a long press on PhotoMovieBtn send different messages, both to the UI object
        // where PlaySceneUIManager sits; press is reused for the second recognizer.
        GestureRecognizer press = Add<TapRecognizer>("UI/PhotoMovieBtn");
        press.EventMessageName = "OnPhotoMovieBtnTap";
        press.EventMessageTarget = ui.gameObject;
        press = Add<LongPressRecognizer>("UI/PhotoMovieBtn");
        press.EventMessageName = "OnPhotoMovieBtnLongPress";
        press.EventMessageTarget = ui.gameObject;
    }

    [Scene]
    static void FindDemo()
    {
        GameObject cam = Obj("Camera", typeof(Camera));
        cam.tag = "MainCamera";
        FindSceneManager m = Add<FindSceneManager>("FindSceneManager");
        m.bgMusic = ShellParts.Music();
        m.myCamera = cam;
        // The model sits 5 units along z from the plain camera.
        m.model = ShellParts.CameraView(new Vector3(0, 0, 5));
        // Here the Target registers with FindSceneManager.Instance.
        Obj("Target", typeof(ShellTarget));
        m.descLb = Add<UILabel>("UI/DescLb");
    }

    /// <summary>
    /// Empty: Play's back button only needs a scene to load.
    /// </summary>
    [Scene]
    static void Redirect() { }
}

// Launch and the scene switch: Launcher (ProjectManager and its btn, the asset update, MessengerHelper, LogCapturer
// and its views), the loading scenes LoadingIOS and LoadingGame, Scene2 (a scene the asset server holds), GameBg (a
// background for GoGameScene) and TestScene (src/test.cs with the asset update, fetching Scene2).
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void Launcher()
    {
        Obj("ProjectManager", typeof(ProjectManager)).GetComponent<ProjectManager>().btn = Obj("ProjectManager/btn", typeof(UISprite), typeof(BoxCollider));
        Obj("AssetUpdate", typeof(AssetUpdateManager), typeof(AssetUpdateHelper));
        Obj("MessengerHelper", typeof(MessengerHelper));
        LogCapturer log = Obj("LogCapturer", typeof(LogCapturer)).GetComponent<LogCapturer>();
        log.viewObj = Obj("LogCapturer/View");
        log.confirmBtn = Obj("LogCapturer/View/Confirm", typeof(UISprite), typeof(BoxCollider));
        log.scrollBar = Obj("LogCapturer/View/ScrollBar", typeof(UISprite));
        log.contentLb = Obj("LogCapturer/View/Content", typeof(UILabel)).GetComponent<UILabel>();
        log.stackTraceLb = Obj("LogCapturer/View/StackTrace", typeof(UILabel)).GetComponent<UILabel>();
        log.logWindow = Obj("LogCapturer/LogWindow");
        log.logList = Obj("LogCapturer/LogWindow/List", typeof(UILabel), typeof(UITextList)).GetComponent<UITextList>();
        log.TestBtn = Obj("LogCapturer/TestBtn", typeof(UISprite), typeof(BoxCollider));
    }

    [Scene] static void LoadingIOS() { LaunchLoading(); }
    [Scene] static void LoadingGame() { LaunchLoading(); }

    // the progress label and the tip (hidden until shown; it fades in)
    static void LaunchLoading()
    {
        loadingIOSScene loading = Obj("Loading", typeof(UISprite), typeof(loadingIOSScene)).GetComponent<loadingIOSScene>();
        loading.progress_lb = Obj("Loading/Progress", typeof(UILabel)).GetComponent<UILabel>();
        GameObject tip = Obj("Loading/Tip", typeof(UISprite), typeof(TweenAlpha), typeof(Tip));
        TweenAlpha fade = tip.GetComponent<TweenAlpha>();
        fade.from = 0; fade.duration = 0.5f; fade.enabled = false;
        loading.tip = tip.GetComponent<Tip>();
        loading.tip.lb = Obj("Loading/Tip/Label", typeof(UILabel)).GetComponent<UILabel>();
        tip.SetActive(false);
    }

    [Scene] static void Scene2() { Obj("Scene2", typeof(MeshRenderer)); }
    [Scene] static void GameBg() { Obj("GameBg/Background", typeof(UITexture)); }

    [Scene]
    static void TestScene()
    {
        Obj("AssetUpdate", typeof(AssetUpdateManager), typeof(AssetUpdateHelper));
        Obj("test", typeof(test)).GetComponent<test>().scene_name = "Scene2";
    }
}

/*
 * Runs the AR scan scene's photo, screen recording, camera switch, sound and refresh actions, and
 * reports results to the host Android activity. Photos and recordings both go through SaveImage.
 * SaveImage captures the screen to a PNG and stores its name in imageFileName or
 * movieImageFileName according to state, so state must be set before the coroutine starts.
 * Recording uses ShareREC. Stopping a recording installs a stopped handler that saves a cover
 * image, picks the newest local video and calls showMovie. Start waits for Vuforia to start, then
 * calls onSceneStarted on the activity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using cn.sharerec;
using Vuforia;
using Random = UnityEngine.Random;

/// <summary>
/// 扫描场景的核心管理器。
/// 包括拍照功能, 录制功能, 声音控制, 刷新功能.
/// </summary>
public class ScanSceneManager : MonoBehaviour {

    const string JavaClassPath = "com.jy.show3d.MainActivity";

    /// <summary>
    /// Set by every Awake, so the most recently awakened instance is the one exposed.
    /// </summary>
    public static ScanSceneManager Instance{ get; protected set; }

    public AudioSource bgMusic;

    public GameObject model;

    /// <summary>
    /// Chooses which file name field SaveImage fills. Nothing here resets it to None after a save.
    /// </summary>
    private State state = State.None;

    /// <summary>
    /// Set when recording starts. Cleared by OnStopMovie and StopRecordMovie right after
    /// StopRecorder.
    /// </summary>
    bool isMovieing = false; // 录像中

    string imageFileName;
    string movieFilePath;
    string movieImageFileName;

    private Vector3 modelStartLocalScale;

    // IOS端调用方法
    public Assets.scripts.UI.Find.IRefresh IRefreshImpl { get; set; }
    /// <summary>
    /// Optional. OnSoundSwitchBtnClick does nothing while it is null, and the same holds for
    /// IRefreshImpl and the refresh button.
    /// </summary>
    public Assets.scripts.UI.Find.ISound ISoundImpl { get; set; }

    public UILabel descLb;
    public VuforiaBehaviour vuforiaBehaviour;
    public Camera selectionCamera;

    void Awake() {
        Instance = this;
        // ShareREC is added at runtime as a component of this object and configured here, before
        // any recording call can run.
        var sharedRecorder = gameObject.AddComponent<ShareREC>();

        sharedRecorder.AppKey = "YOUR_SHAREREC_APP_KEY";
        sharedRecorder.AppSecret = "YOUR_SHAREREC_APP_SECRET";
    }


    public void OnSoundSwitchBtnClick() {
        if (ISoundImpl != null) {
            ISoundImpl.SoundSwitch();
        }
    }

    /// <summary>
    /// 拍照按钮
    /// </summary>
    public void OnPhotoBtnClick() {

     
        Debug.Log("进入OnPhotoBtnClick");
        state = State.Photo;

        // The camera is stopped before the capture. SaveImage starts it again after writing the
        // file and before this callback runs.
        CameraDevice.Instance.Stop();
        StartCoroutine(SaveImage(() => {
            // Reads imageFileName, which SaveImage has just set because state is Photo.
            string file = Application.persistentDataPath + "/shexiang/" + imageFileName;

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showImage", file);
            if (descLb != null)
            {
                descLb.text = file;
                }

            Debug.Log("回调showImage======" + file);
        }));
    }

    /// <summary>
    /// Reads the screen only after WaitForEndOfFrame, when the frame is fully rendered. The data is
    /// PNG, named .png. The name is a timestamp plus a non-negative id, e.g.
    /// 20240101120000 followed by 123456789.
    /// </summary>
    private IEnumerator SaveImage(Action cb = null) {
        yield return new WaitForEndOfFrame();

        // RGB24 has no alpha. ReadPixels copies the whole screen into the texture, and Apply
        // commits the pixels before encoding.
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        t.Apply();

        byte[] byt = t.EncodeToPNG();
        // The texture is freed as soon as the PNG bytes are held.
        Destroy(t);
        if (!Directory.Exists(Application.persistentDataPath + "/shexiang")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/shexiang");
        }

        string fileName = string.Format("{0}{1}.png", DateTime.Now.ToString("yyyyMMddHHmmss"), IdentityUtil.GetNewId32());
        File.WriteAllBytes(Application.persistentDataPath + "/shexiang/" + fileName, byt);
        // With state None the file is still written, but neither name field is updated.
        if (state == State.Movie) {
            movieImageFileName = fileName;
        } else if (state == State.Photo) {
            imageFileName = fileName;
        }

        // Restarts the camera that OnPhotoBtnClick stopped, before the callback runs.
        CameraDevice.Instance.Start();
        if (cb != null) {
            cb();
        }
    }

    /// <summary>
    /// 0 is the back camera and 1 the front camera. Each click stops and deinitialises the device,
    /// initialises the other direction, starts it and flips the index.
    /// </summary>
    int curCameraIdx = 0;
    public void OnChangeCameraBtnClick() {
        Debug.Log("ARCamera");
        //关闭原有的摄像头，打开上或者下的摄像头
        if (curCameraIdx == 0)
        {
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
            CameraDevice.Instance.Start();
            curCameraIdx = 1;
        }
        else if (curCameraIdx == 1)
        {
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
            CameraDevice.Instance.Start();
            curCameraIdx = 0;
        }
        
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void OnRefreshBtnClick() {
        if (IRefreshImpl != null) {
            IRefreshImpl.Refresh();
        }
    }



    /// <summary>
    /// 录屏按钮
    /// </summary>
    public void OnMovieBtnClick() {

        // Does nothing while ShareREC reports recording as unavailable. Otherwise the same button
        // starts or stops a recording depending on isMovieing.
        if (ShareREC.IsAvailable()) {
            if (!isMovieing) {
                state = State.Movie;
                ShareREC.StartRecorder();
                isMovieing = true;
            } else {
                StopRecordMovie();
            }
        }
    }

    /// <summary>
    /// 开始录制视频
    /// </summary>
    public void StartMovie() {
        Debug.Log("进入StartMovie方法");
        if (ShareREC.IsAvailable()) {
            state = State.Movie;
                ShareREC.StartRecorder();
            Debug.Log("开始录屏");
            isMovieing = true;
        }
    }

    /// <summary>
    /// Recording length in seconds passed to OnStopMovie. recordFinishedHandler sends the movie
    /// only when the value is above 4, so "8" passes and "4" does not.
    /// </summary>
    private int sec = 0;

    //录制完成回调
    public void recordFinishedHandler()
    {
        if (sec > 4)
        {
            state = State.Movie;
            StartCoroutine(SaveImage(() =>
            {
                // The local video ids are sorted ascending, and the last one is taken as the
                // recording that just stopped.
                long[] videos = ShareREC.ListLocalVideos();
                Array.Sort(videos);
                var cuttimestamp = videos[videos.Length - 1];
                movieFilePath = ShareREC.GetLocalVideoPath(cuttimestamp);
                string imgPath = Application.persistentDataPath + "/shexiang/" + movieImageFileName;
                if (descLb != null)
                {
                    descLb.text = "回调showMovie====" + movieFilePath + "\n" + imgPath;

                }
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("showMovie", imgPath, movieFilePath);

                Debug.Log("回调showMovie====" + imgPath + "=====" + movieFilePath);
            }));
        }

       

    }

    public void OnStopMovie(string str_sec) {
        // Non-numeric text makes Int32.Parse throw before the handler is set or the recorder is
        // stopped.
        int secondes = Int32.Parse(str_sec);
        sec = secondes;
        Debug.Log("进入OnStopMovie======" +secondes+"秒");
        
        // Assigned with = rather than added, so it replaces any handler StopRecordMovie left
        // behind. It is set before StopRecorder so that this stop is reported to it.
        ShareREC.OnRecorderStoppedHandler = recordFinishedHandler;

        ShareREC.StopRecorder();
        isMovieing = false;
    }


    /// <summary>
    /// Sends the last recording to the host on every stop, with no minimum length check, once
    /// ShareREC reports its file written.
    /// </summary>
    private void StopRecordMovie() {
        // Replaces any handler set by OnStopMovie. Unlike recordFinishedHandler, this handler
        // writes nothing to descLb.
        ShareREC.OnRecorderStoppedHandler = () => { state = State.Movie; StartCoroutine(SaveImage(() => {
            long[] videos = ShareREC.ListLocalVideos();
            Array.Sort(videos);
            var cuttimestamp = videos[videos.Length - 1];
            movieFilePath = ShareREC.GetLocalVideoPath(cuttimestamp);
            string imgPath = Application.persistentDataPath + "/shexiang/" + movieImageFileName;

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showMovie", imgPath, movieFilePath);
        })); };
        ShareREC.StopRecorder();
        isMovieing = false;
    }

    void Start() {
        if (model != null) {
            modelStartLocalScale = model.transform.localScale;
        }
    
        Debug.Log("ScanScene Start====" + DateTime.Now);
        StartCoroutine(OnSceneStarted());
    }

    /// <summary>
    /// Polls once per frame until Vuforia reports it has started, then waits for that frame to
    /// render before telling the activity the scene is ready.
    /// </summary>
    private IEnumerator OnSceneStarted() {
        while (true) {
            if (vuforiaBehaviour.HasStarted) {
                break;
            }

            yield return null;
        }
        yield return new WaitForEndOfFrame();

        Debug.Log("scanscenemanager调用onSceneStarted========" + DateTime.Now);
        Debug.Log("scanscenemanager调用onSceneStarted");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("onSceneStarted");

    }

    public enum State {
        None,
        Photo,
        Movie
    }




}

/*
 * Runs the play scene's toolbar on Android: background music toggling, a refresh that reattaches
 * the gyro and resets the touched model, camera switching, and photo and screen-recording capture.
 * Photos and recording covers both go through SaveImage. It writes a screen PNG under
 * persistentDataPath/shexiang and records its name in the field chosen by state. Recording starts
 * from the button or from native StartMovie. It stops from the button or from native OnStopMovie.
 * Each stop installs its own ShareREC handler, which saves a cover and passes the cover and video
 * paths to the activity's showMovie.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using cn.sharerec;

/// <summary>
/// 播放场景
/// </summary>
public class PlaySceneManager : MonoBehaviour
{
    /// <summary>
    /// 安卓类路径
    /// </summary>
    private const string JavaClassPath = "com.gold.arshow.activity.PlayUnityActivity";

    public static PlaySceneManager Instance
    {
        get;
        protected set;
    }

    public AudioSource bgMusic;

    public GameObject model;

    public GameObject myCamera;
    /// <summary>
    /// 录制类型
    /// </summary>
    public enum State
    {
        None,
        Photo,
        Movie
    }

    //录制视频标记
    private State state = State.None;

    /// <summary>
    /// Tracks whether a recording is running, so OnMovieBtnClick can toggle between starting and
    /// stopping.
    /// </summary>
    private bool isMovieing = false;

    private string movieImageFileName;

    //录制拍照文件名
    private string imageFileName;

    //录制视频文件路径
    private string movieFilePath;

    //模型初始大小
    private Vector3 modelStartLocalScale;

    

    void Awake()
    {
        Instance = this;
        ShareREC shareRec = this.gameObject.AddComponent<ShareREC>();
        shareRec.AppKey = "YOUR_SHAREREC_APP_KEY";
        shareRec.AppSecret = "YOUR_SHAREREC_APP_SECRET";
    }

    //模型原始大小
    void Start()
    {
        // model must be assigned in the scene; otherwise reading its transform throws, and
        // showToolView is never requested.
        modelStartLocalScale = model.transform.localScale;
        StartCoroutine(CallShowToolView());
    }

    IEnumerator CallShowToolView()
    {
        // Delaying to the end of the frame means the activity's showToolView runs after this scene
        // has rendered once.
        yield return new WaitForEndOfFrame();

        Debug.Log("PlaySceneUIManager调用showToolView");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("showToolView");
    }

    public void ShowTemplateView()
    {
        // This only forwards to TemplateBottomBg.Instance.Show(), which must exist by the time the
        // platform calls it.
        Debug.Log("平台调用unity的ShowTemplateView方法");
        //此方法在加载完成之后就要调用
        //平台调用Unity方法都会进入此类当中来进行调用
        TemplateBottomBg.Instance.Show();
    }

    /// <summary>
    /// 背景音乐开关按钮被点击
    /// </summary>
    /// 
    public void OnSoundSwitchBtnClick()
    {
        // With no bgMusic assigned, the button does nothing. Otherwise it plays the music when
        // stopped or paused, and pauses it when playing.
        if (bgMusic != null)
        {
            //停止声音
            if (!bgMusic.isPlaying)
            {
                bgMusic.Play();
            }
            else
            {
                bgMusic.Pause();
            }
        }
    }

    public void OnRefreshBtnClick()
    {
        StartCoroutine(RefreshCoroutine());
    }

    private IEnumerator RefreshCoroutine()
    {
        // The gyro is attached first, and the reset waits for the end of the frame before it
        // starts.
        GyroController.Instance.AttachGyro();
        yield return new WaitForEndOfFrame();

        // ResetPosition runs as its own coroutine, so this one does not wait for it to finish.
        StartCoroutine(TouchController.Instance.ResetPosition());


        // Only the current touch target's animation is reset, and only if that target carries a
        // TapHandler.
        if (TouchController.Instance.targetGo != null)
        {
            TapHandler tapHandler = TouchController.Instance.targetGo.GetComponent<TapHandler>();
            if (tapHandler != null)
            {
                tapHandler.ResetAnimation();
            }
        }
    }

    /// <summary>
    /// 切换摄像头按钮被点击
    /// </summary>
    public void OnChangeCameraBtnClick()
    {
        ShowButtons.Instance.ChangeCamera();
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public void OnPhotoBtnClick()
    {
       
        Debug.Log("进入OnPhotoBtnClick");
        state = State.Photo;
        // The camera feed is paused for the capture; SaveImage resumes it after the file is
        // written.
        if (null != ShowButtons.Instance.camTexture)
            ShowButtons.Instance.camTexture.Pause();

        // By the time this callback runs, SaveImage has set imageFileName, so filePath names the
        // new PNG.
        StartCoroutine(SaveImage(() =>
        {
            string filePath = Application.persistentDataPath + "/shexiang/" + imageFileName;


            //图片路径
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showImage", filePath);
            Debug.Log("回调showImage======" + filePath);
        }));
    }

    /// <summary>
    /// 保存图片
    /// </summary>
    /// <param name="cb"></param>
    /// <returns></returns>
    private IEnumerator SaveImage(Action cb = null)
    {
        //等战场所有渲染完毕之后再执行当前末尾的代码
        yield return new WaitForEndOfFrame();

        // Captures the whole screen into an RGB24 texture without mipmaps; ReadPixels reads from
        // the current render target.
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        t.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        t.Apply();

        byte[] byt = t.EncodeToPNG();
        // The texture is destroyed right after encoding, so each capture frees it.
        Destroy(t);

        //判断文件夹是否存在
        if (!Directory.Exists(Application.persistentDataPath + "/shexiang"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/shexiang");
        }

        // The file name is the 14-digit local timestamp, then IdentityUtil.GetNewId32(), then
        // .png.
        string fileName = string.Format("{0}{1}.png", DateTime.Now.ToString("yyyyMMddHHmmss"), IdentityUtil.GetNewId32());
        File.WriteAllBytes(Application.persistentDataPath + "/shexiang/" + fileName, byt);

        // Callers set state before starting this coroutine; with None, the file is still written
        // but no name is kept.
        if (state == State.Movie)
        { //录制视频
            movieImageFileName = fileName;
        }
        else if (state == State.Photo)
        {
            imageFileName = fileName;
        }

        //调用完成恢复摄像头
        if (null != ShowButtons.Instance.camTexture)
            ShowButtons.Instance.camTexture.Play();

        // The callback runs last, after the name field is set and the camera has resumed.
        if (cb != null) cb();
    }

    /// <summary>
    /// 录制视频
    /// </summary>
    public void OnMovieBtnClick()
    {
        // Clicks are ignored entirely when ShareREC is not available.
        if (ShareREC.IsAvailable())
        {
            if (!isMovieing)
            {
                state = State.Movie;
                ShareREC.StartRecorder();
                isMovieing = true;
            }
            else
            {
                StopRecordMovie();
            }
        }
    }

    /// <summary>
    /// 开始视频方法(native调用)
    /// </summary>
    public void StartMovie()
    {
        Debug.Log("进入StartMovie方法");
        if (ShareREC.IsAvailable())
        {
            state = State.Movie;
            ShareREC.StartRecorder();
            Debug.Log("开始录屏");
            isMovieing = true;
        }
    }

    /// <summary>
    /// Whole seconds passed in by OnStopMovie; the value is kept until the next stop.
    /// </summary>
    int sec = 0;//录屏时间
    /// <summary>
    /// 录制完成回调
    /// </summary>
    public void recordFinishedHandler()
    {
        //时间大于4秒
        if (sec > 4)
        {
            // state is set again because a photo taken during recording would have left it at
            // Photo.
            state = State.Movie;
            StartCoroutine(SaveImage(() =>
            {
                long[] movieFileIds = ShareREC.ListLocalVideos();
                // Sorting ascending and taking the last element picks the largest id. An empty
                // list makes the index -1, and the lookup throws.
                Array.Sort(movieFileIds);
                long movieFileId = movieFileIds[movieFileIds.Length - 1];
                movieFilePath = ShareREC.GetLocalVideoPath(movieFileId);//视频文件路径
                string movieImagePath = Application.persistentDataPath + "/shexiang/" + movieImageFileName; //图片文件路径

                //调平台方法
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("showMovie", movieImagePath, movieFilePath);
                }

                Debug.Log("回调showMovie====" + movieImagePath + "=====" + movieFilePath);
            }));
        }
    }
    /// <summary>
    /// 停止录制方法
    /// </summary>
    /// <param name="str_sec">时间</param>
    public void OnStopMovie(string str_sec)
    {
        // A non-integer string makes int.Parse throw before the recorder is stopped.
        int times = int.Parse(str_sec);
        sec = times;
        Debug.Log("进入OnStopMovie======" + times + "秒");
        // Assigned before StopRecorder, so this handler, and not one left by StopRecordMovie,
        // receives the stop.
        ShareREC.OnRecorderStoppedHandler = recordFinishedHandler;
        ShareREC.StopRecorder();
        isMovieing = false;
    }

    /// <summary>
    /// 停止录制视频
    /// </summary>
    private void StopRecordMovie()
    {
        // No length check on this path. The cover is captured once ShareREC reports the file
        // written, with state Movie, so its name goes to movieImageFileName.
        ShareREC.OnRecorderStoppedHandler = () => { state = State.Movie; StartCoroutine(SaveImage(() =>
        {
            // This is the same largest-id lookup that recordFinishedHandler uses.
            long[] movieFileIds = ShareREC.ListLocalVideos();
            Array.Sort(movieFileIds);
            long movieFileId = movieFileIds[movieFileIds.Length - 1];
            movieFilePath = ShareREC.GetLocalVideoPath(movieFileId);//视频文件路径
            string movieImagePath = Application.persistentDataPath + "/shexiang/" + movieImageFileName; //图片文件路径

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showMovie", movieImagePath, movieFilePath);
        })); };
        ShareREC.StopRecorder();
        // The flag is cleared at once, before the stop handler runs, so the next click starts a
        // new recording.
        isMovieing = false;
    }
}

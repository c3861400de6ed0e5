/*
 * Runs the find scene's toolbar on Android: photo capture, screen recording, camera switching, and
 * sound and refresh buttons that forward to injected interfaces. Photos and recording covers both
 * go through SaveImage. It writes a screen PNG under persistentDataPath/shexiang and stores the
 * file name in the field chosen by state, so state must be set before the coroutine starts.
 * Recording starts from the button or from native StartMovie. It stops from the button or from
 * native OnStopMovie. Each stop path installs its own ShareREC handler, which saves a cover and
 * passes the cover and video paths to the activity's showMovie.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Assets.scripts.UI.Find;
using System;
using System.Collections.Generic;
using cn.sharerec;

/// <summary>
/// 寻找场景
/// </summary>
public class FindSceneManager : MonoBehaviour {

    /// <summary>
    /// 刷新界面实现
    /// </summary>
    public IRefresh IRefreshImpl
    {
        get;
        set;
    }

    /// <summary>
    /// 声音开关界面实现
    /// </summary>
    public ISound ISoundImpl
    {
        get;
        set;
    }
    /// <summary>
    /// 安卓类路径
    /// </summary>
    private const string JavaClassPath = "com.jy.show3d.MainActivity";

    public AudioSource bgMusic;

    public GameObject model;

    public GameObject myCamera;

    public static FindSceneManager Instance
    {
        get;protected set;
    }
    /// <summary>
    /// Chooses which name field SaveImage fills: Photo sets imageFileName, Movie sets
    /// movieImageFileName, and None sets neither.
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
    /// True from a recorder start until either stop call; OnMovieBtnClick uses it to toggle between
    /// starting and stopping.
    /// </summary>
    private bool isMovieing = false;

    //录制拍照文件名
    private string imageFileName;

    //录制视频文件路径
    private string movieFilePath;
    //视频封面图片文件名
    private string movieImageFileName;

    //模型初始大小
    private Vector3 modelStartLocalScale;

    public List<Person> personList;  //人物角色

    public UILabel descLb;

    void Awake()
    {
        Instance = this;
        ShareREC shareRec = this.gameObject.AddComponent<ShareREC>();
        shareRec.AppKey = "YOUR_SHAREREC_APP_KEY";
        shareRec.AppSecret = "YOUR_SHAREREC_APP_SECRET";
    }

    /// <summary>
    /// 声音开关
    /// </summary>
    public void OnSoundSwitchBtnClick()
    {
        // With no ISoundImpl assigned, the button does nothing.
        if (ISoundImpl != null)
            ISoundImpl.SoundSwitch();
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public void OnPhotoBtnClick()
    {
        Debug.Log("进入OnPhotoBtnClick");
        state = State.Photo;
        // The camera feed is paused before the capture, and SaveImage resumes it after the file is
        // written.
        if (null != ShowButtons.Instance.camTexture)
            ShowButtons.Instance.camTexture.Pause();
        // This callback runs after SaveImage has stored the new name in imageFileName, so filePath
        // names the file just written.
        StartCoroutine(SaveImage(() =>
        {
            //图片路径
            string filePath = Application.persistentDataPath + "/shexiang/" + imageFileName;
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
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
        yield return new WaitForEndOfFrame();

        // The texture covers the whole screen as RGB24 without mipmaps and is destroyed right
        // after encoding, so each capture frees its memory.
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        t.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        t.Apply();

        byte[] byt = t.EncodeToPNG();
        Destroy(t);

        //判断文件夹是否存在
        if (!Directory.Exists(Application.persistentDataPath + "/shexiang"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/shexiang");
        }

        // The name is the 14-digit local timestamp, then the value of IdentityUtil.GetNewId32(),
        // then .png.
        string fileName = string.Format("{0}{1}.png", DateTime.Now.ToString("yyyyMMddHHmmss"), IdentityUtil.GetNewId32());
        File.WriteAllBytes(Application.persistentDataPath + "/shexiang/" + fileName, byt);

        // With state None, the file is still written but no name is kept.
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
    /// 前后摄像头切换
    /// </summary>
    public void OnChangeCameraBtnClick()
    {
        ShowButtons.Instance.ChangeCamera();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void OnRefreshBtnClick()
    {
        // With no IRefreshImpl assigned, the button does nothing.
        if (IRefreshImpl != null)
            IRefreshImpl.Refresh();
    }

    /// <summary>
    /// 录制视频
    /// </summary>
    public void OnMovieBtnClick()
    {
        // Clicks are ignored unless ShareREC reports itself available; otherwise each click
        // alternates between starting and stopping.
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
    /// Recording length in whole seconds; only OnStopMovie sets it, and it keeps that value until
    /// the next stop.
    /// </summary>
    int sec = 0;//录屏时间
    /// <summary>
    /// 录制完成回调
    /// </summary>
    public void recordFinishedHandler()
    {
        //时间大于4秒保存
        if (sec > 4)
        {
            // state is set again because a photo taken during recording would have left it at
            // Photo, and the cover name would then land in imageFileName.
            state = State.Movie;
            StartCoroutine(SaveImage(() =>
            {
                long[] movieFileIds = ShareREC.ListLocalVideos();
                // Sorting ascending and taking the last element picks the largest id. With no
                // local videos the index is -1 and the lookup throws.
                Array.Sort(movieFileIds);
                long movieFileId = movieFileIds[movieFileIds.Length - 1];
                movieFilePath = ShareREC.GetLocalVideoPath(movieFileId);//视频文件路径
                string movieImagePath = Application.persistentDataPath + "/shexiang/" + movieImageFileName; //图片文件路径

                // descLb is optional; when assigned, it shows both paths on screen.
                if (descLb != null)
                {
                    descLb.text = "回调showMovie====" + movieFilePath + "\n" + movieImagePath;
                }

                Debug.Log("回调showMovie前====" + movieImagePath + "=====" + movieFilePath);

                //调平台方法
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("showMovie", movieImagePath, movieFilePath);
                }
                Debug.Log("回调showMovie后====" + movieImagePath + "=====" + movieFilePath);
            }));
        }
    }
    /// <summary>
    /// 停止录制方法
    /// </summary>
    /// <param name="str_sec">时间</param>
    public void OnStopMovie(string str_sec)
    {
        // A non-integer string makes int.Parse throw, and the recorder is then not stopped.
        int seconds = int.Parse(str_sec);
        sec = seconds;
        Debug.Log("进入OnStopMovie======" + seconds + "秒");
        // The handler must be assigned before StopRecorder, and it replaces any handler
        // StopRecordMovie left behind.
        ShareREC.OnRecorderStoppedHandler = recordFinishedHandler;
        ShareREC.StopRecorder();
        isMovieing = false;
    }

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
        isMovieing = false;
    }

    //模型原始大小
    void Start()
    {
        //初始化模型初始化大小
        if (null != model)
            modelStartLocalScale = model.transform.localScale;

        // A missing key yields "1"; only a stored empty string ends Start before showToolView is
        // requested.
        string modelId = PlayerPrefs.GetString("id", "1");
        if (string.IsNullOrEmpty(modelId))
            return;

        // A non-numeric id makes this throw and skips the showToolView call; the parsed value is
        // only logged.
        int curModelId = int.Parse(modelId);

        Debug.Log("模型ID===" + curModelId);

        StartCoroutine(CallShowToolView());


    }

    IEnumerator CallShowToolView()
    {
        // The activity's showToolView is called only once the current frame has finished
        // rendering.
        yield return new WaitForEndOfFrame();

        Debug.Log("FindSceneUIManager调用showToolView");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("showToolView");
    }
}

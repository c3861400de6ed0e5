/*
 * Wires the scene's on-screen buttons to their actions: most clicks go to ScanSceneManager or to
 * an Android class through AndroidJavaClass, while this class keeps the photo and movie results.
 * When a recording stops, it captures the screen to a PNG under persistentDataPath/shexiang and
 * stores that file name under the current state. It then loads the PNG back as the thumbnail.
 * Clicking the thumbnail sends the saved image, or the image plus the local video path and its
 * length, to the Android side.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Vuforia;

public class ButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Selects which saved file name SaveImage fills in and which one the thumbnail shows and
    /// opens.
    /// </summary>
    public enum State
    {
        None,
        Photo,
        Movie
    }
    #region Properties

    /// <summary>
    /// Android Java class that receives the showMovie, showImage and back calls.
    /// </summary>
    const string JavaClassPath = "com.jy.show3d.MainActivity";

    public UILabel filePath;

    public GameObject backBtn;
    public GameObject changeCameraBtn;
    public GameObject soundSwitchBtn;
    public GameObject commentSwitchBtn;
    public GameObject refreshBtn;
    public GameObject photoBtn;
    public GameObject movieBtn;
    UISprite movieBtnSprite;
    UISprite soundSwitchSprite;

    public UITexture thumbTexture;
    public GameObject movieFlag;

    public AudioSource bgMusic;
    public GameObject model;

    Vector3 modelStartLocalPosition;
    Quaternion modelStartLocalRotation;
    Vector3 modelStartLocalScale;
    private bool isMovieing = false;
    private string imageFileName;

    private string movieFilePath;
    private string movieImageFileName;
    /// <summary>
    /// Seconds counted when the last recording stopped, passed on to showMovie.
    /// </summary>
    private int movieRecordTime;

    private State state = State.None;

    /// <summary>
    /// Seconds counted in the current recording; StopRecordMovie resets it to 0.
    /// </summary>
    private int curRecordTime = 0;
    private Coroutine movieRecordCoroutine = null;

    public UILabel movieRecordTimeLb;
    public SimpleProgressBar movieRecordProgressBar;

    public Tip tip;

    public GameObject myCamera;

    public GameObject stopMovieBtn;

    private int i;

    /// <summary>
    /// Length in seconds at which the countdown stops a recording by itself; it is also the divisor
    /// for the progress bar.
    /// </summary>
    private int movieTimeLimit = 10;



    #endregion

    #region Callbacks
    /// <summary>
    /// Registers the click handlers. movieBtn and stopMovieBtn both route through ScanSceneManager,
    /// and OnMovieBtnClick is not bound to anything.
    /// </summary>
    void Awake()
    {
        
        filePath.text = string.Empty;
        movieBtnSprite = movieBtn.GetComponent<UISprite>();
        soundSwitchSprite = soundSwitchBtn.GetComponent<UISprite>();

        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(changeCameraBtn).onClick = OnChangeCameraBtnClick;
        UIEventListener.Get(soundSwitchBtn).onClick = OnSoundSwitchBtnClick;
        UIEventListener.Get(commentSwitchBtn).onClick = OnCommentSwitchBtnClick;
        UIEventListener.Get(refreshBtn).onClick = OnRefreshBtnClick;
        UIEventListener.Get(photoBtn).onClick = OnPhotoBtnClick;
        UIEventListener.Get(movieBtn).onClick = StartMovie;
        UIEventListener.Get(stopMovieBtn).onClick = OnStopMovie;
        UIEventListener.Get(thumbTexture.gameObject).onClick = OnThumbTextureClick;
    }
    /// <summary>
    /// 点击预览图打开它
    /// </summary>
    /// <param name="go"></param>
    public void OnThumbTextureClick(GameObject go)
    {
        if (state == State.Movie)
        {
            // After an ascending sort, the last id is the highest one. An empty list makes the
            // index -1, which throws.
            var videoIds = cn.sharerec.ShareREC.ListLocalVideos();

            Array.Sort(videoIds);

            var path = cn.sharerec.ShareREC.GetLocalVideoPath(videoIds[videoIds.Length - 1]);

            movieFilePath = path;

            // Rebuilds the path exactly as SaveImage wrote it, so the folder and name scheme must
            // stay in step with that method.
            string saveImagePath = Application.persistentDataPath + "/shexiang/" + movieImageFileName;

            filePath.text = saveImagePath + "\n" + movieFilePath;

            AndroidJavaClass JSC = new AndroidJavaClass(JavaClassPath);
            // The argument order is thumbnail path, video path, then recorded seconds.
            JSC.Call("showMovie", new object[]{saveImagePath,movieFilePath,movieRecordTime});
          
        }
        else if (state == State.Photo)
        {
             string saveImagePath = Application.persistentDataPath + "/shexiang/" + imageFileName;

            filePath.text = saveImagePath;

            AndroidJavaClass JSC = new AndroidJavaClass(JavaClassPath);
            JSC.Call("showImage", new object[] { saveImagePath });
        
        }
    }
    /// <summary>
    /// 音乐控制
    /// </summary>
    /// <param name="go"></param>
    public void OnSoundSwitchBtnClick(GameObject go)
    {
        // The toggle follows the player's actual state rather than a stored flag, and the sprite
        // is swapped to match.
        if (!bgMusic.isPlaying)
        {
            bgMusic.Play();
            soundSwitchSprite.spriteName = "find_btn_soundoff";
        }
        else
        {
            bgMusic.Pause();
            soundSwitchSprite.spriteName = "find_btn_soundopen";
        }
    }
    /// <summary>
    /// 语音控制
    /// </summary>
    /// <param name="go"></param>
    public void OnCommentSwitchBtnClick(GameObject go)
    {
    }
    private void ClearMovieRecordCoroutine()
    {
        if (movieRecordCoroutine != null)
        {
            // Stops the coroutine by method name, which in Unity affects only coroutines started
            // with the string overload. movieRecordCoroutine acts only as a started flag here.
            StopCoroutine("MovieRecordCountDown");
            movieRecordCoroutine = null;
        }
    }
    /// <summary>
    /// Ticks once per second from cd up to movieTimeLimit and then stops the recording. For
    /// example, cd 0 with limit 10 gives ten updates showing 1 through 10, then OnMovieRecordEnd
    /// about ten seconds later.
    /// </summary>
    IEnumerator MovieRecordCountDown(int cd)
    {
        var oneSec = new WaitForSeconds(1);
        while (cd < movieTimeLimit)
        {
            UpdateMovieRecordTime(cd);
            yield return oneSec;
            cd++;
        }
        OnMovieRecordEnd();
    }
    /// <summary>
    /// The argument is ignored and curRecordTime is advanced instead. Progress is the count over
    /// the limit, for example 5/10 = 0.5.
    /// </summary>
    private void UpdateMovieRecordTime(int time)
    {
        curRecordTime++;
        movieRecordTimeLb.text = curRecordTime.ToString();
        movieRecordProgressBar.ShowProgress(curRecordTime * 1.0f / movieTimeLimit);
    }

    private void OnMovieRecordEnd()
    {
        StopRecordMovie();
    }

    /// <summary>
    /// movieRecordTime must be copied before curRecordTime is reset at the end. SaveImage captures
    /// only at the end of the frame, so the label and progress bar cleared here do not appear in
    /// the screenshot.
    /// </summary>
    private void StopRecordMovie()
    {
        movieRecordTimeLb.text = string.Empty;
        movieRecordTime = curRecordTime;
        movieBtnSprite.spriteName = "find_btn_movie";
        cn.sharerec.ShareREC.StopRecorder();

        isMovieing = false;
        StartCoroutine(SaveImage(() => { ShowThumbImage(); }));

        movieRecordProgressBar.gameObject.SetActive(false);
        ClearMovieRecordCoroutine();
        curRecordTime = 0;
    }



    public void OnBackBtnClick(GameObject go)
    {
        Debug.Log("11111");

        AndroidJavaClass JSC = new AndroidJavaClass(JavaClassPath);
        JSC.Call("back");
    }
    void OnGUI()
    {
    }

    public void OnPhotoBtnClick(GameObject go)
    {
        ScanSceneManager.Instance.OnPhotoBtnClick();
    }

    void HideUI()
    {
      
    }

    public void OnRefreshBtnClick(GameObject go)
    {
        ScanSceneManager.Instance.OnRefreshBtnClick();
    }
    public void OnCloseBtnClick()
    {
        Application.Quit();
    }

    public void OnOnMovieBtnClickTest()
    {
    }

    public void OnMovieBtnClick(GameObject go)
    {
    }
    void StartMovie(GameObject go)
    {
        ScanSceneManager.Instance.StartMovie();
    }
    void OnStopMovie(GameObject go)
    {
        ScanSceneManager.Instance.OnStopMovie("8");
    }

    /// <summary>
    /// Waits for the end of the frame so the screen holds the finished render before ReadPixels
    /// copies it. The file is named after Time.time, for example 12.5.png.
    /// </summary>
    IEnumerator SaveImage(Action cb = null)
    {

        yield return new WaitForEndOfFrame();
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        //读取屏幕像素信息并存储为纹理数据
        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        t.Apply();
        //然后将这些纹理数据，成一个png图片文件
        byte[] byt = t.EncodeToPNG();
        // Destroying the texture once its PNG bytes are taken stops each capture from keeping a
        // screen-sized texture alive.
        Destroy(t);
        filePath.text = Screen.width.ToString() + "========" + Screen.height.ToString();
        //图片保存的路径
        if (!Directory.Exists(Application.persistentDataPath + "/shexiang"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/shexiang");
        }
        string fileName = Time.time.ToString() + ".png";
        File.WriteAllBytes(Application.persistentDataPath + "/shexiang/" + fileName, byt);
        // With state None the PNG is still written, but neither name is stored, so no thumbnail is
        // loaded for it.
        if (state == State.Movie)
        {
            movieImageFileName = fileName;
        }
        else if (state == State.Photo)
        {
            imageFileName   = fileName;
        }
        ShowButtons.Instance.camTexture.Play();
        photoBtn.SetActive(true);
        if (cb != null)
        {
            cb();
        }

    }
    void ShowThumbImage()
    {
        if (state == State.Movie)
        {
            StartCoroutine(LoadTexture(movieImageFileName));
        }
        else if (state == State.Photo)
        {
            StartCoroutine(LoadTexture(imageFileName));
        }
    }
    /// <summary>
    /// Spins on isDone, holding up the frame, then yields once on the finished request before using
    /// its texture. movieFlag is shown only in Movie state.
    /// </summary>
    IEnumerator LoadTexture(string name)
    {
        string path = "file://" + Application.persistentDataPath + "/shexiang/" + name;
        WWW www = new WWW(path);
        do
        { }
        while (!(www.isDone));

        yield return www;
        thumbTexture.mainTexture = www.texture;
        if (state == State.Movie)
        {
            movieFlag.SetActive(true);
        }
        else
        {
            movieFlag.SetActive(false);
        }
    }
    public void OnChangeCameraBtnClick(GameObject go)
    {
        Debug.Log("3343254354353");
        ScanSceneManager.Instance.OnChangeCameraBtnClick();
    }

    void Start()
    {
        // The model's starting local transform is recorded only when a model is assigned.
        if (model != null)
        {
            modelStartLocalPosition = model.transform.localPosition;
            modelStartLocalRotation = model.transform.localRotation;
            modelStartLocalScale = model.transform.localScale;
        }
    }
    /// <summary>
    /// Scales linearly by 90, so 0.5 gives 45 and -1 gives -90.
    /// </summary>
    float getAngleByAcceleration(float xyz)
    {

        return xyz * 90;
    }

    #endregion
}

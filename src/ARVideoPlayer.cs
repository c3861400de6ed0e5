/*
 * Unity behaviour that toggles AR video playback on a single tap and draws the player state and
 * video with immediate-mode GUI. Update and OnGUI both read the same vpb each frame, so it and the
 * panel object must be assigned before they run. The first tap only reveals the control panel;
 * later taps play or pause depending on vpb's state.
 */
using UnityEngine;

public class ARVideoPlayer : MonoBehaviour
{
    public GameObject video; //播放控制面板
    public VideoPlaybackBehaviour vpb; //VideoPlaybackBehaviour类中有视频的各种参数

    /// <summary>
    /// Starts false, so the first tap shows the panel and never touches playback.
    /// </summary>
    bool isShow; //是否显示播放控制面板

    void Update()
    {
        // Multi-touch is ignored, and checking for the Began phase means a held finger acts only
        // once.
        if (Input.touchCount == 1) //这里设置：1个点触碰 或者1次点击操作
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began) //开始触摸
            {
                if (isShow == true)
                {
                    switch (vpb.CurrentState) //VideoPlayerHelper.MediaState.NOT_READY: 还没有初始化好也没有开始加载视频。
                    {
                        case VideoPlayerHelper.MediaState.PAUSED:
                        case VideoPlayerHelper.MediaState.STOPPED:
                        case VideoPlayerHelper.MediaState.READY:
                            // Resumes from the current position when it is positive, otherwise
                            // from 0; for example, a position of 0 or -1 starts at 0.
                            vpb.VideoPlayer.Play(false, vpb.VideoPlayer.GetCurrentPosition() > 0 ? vpb.VideoPlayer.GetCurrentPosition() : 0); //视频暂停则开始播放
                            break;
                        case VideoPlayerHelper.MediaState.PLAYING:
                        case VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN:
                            vpb.VideoPlayer.Pause(); //视频播放则暂停
                            break;
                        // NOT_READY, REACHED_END and ERROR land here, so a tap in those states
                        // does nothing.
                        default:
                            break;
                    }
                }
                else
                {
                    video.SetActive(true);
                    isShow = true;
                }
            }
        }
    }

    void OnGUI()
    {
        //NOT_READY我们一般用不上，但是还是要写
        switch (vpb.CurrentState) //判断视频状态
        {
            case VideoPlayerHelper.MediaState.STOPPED:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("STOPPED"));
                break;
            case VideoPlayerHelper.MediaState.PAUSED:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("PAUSED"));
                break;
            case VideoPlayerHelper.MediaState.READY:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("READY"));
                break;
            case VideoPlayerHelper.MediaState.PLAYING:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("PLAYING"));
                break;
            case VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("PLAYING_FULLSCREEN"));
                break;
            case VideoPlayerHelper.MediaState.NOT_READY:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("NOT_READY"));
                break;
            case VideoPlayerHelper.MediaState.REACHED_END:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("REACHED_END"));
                break;
            case VideoPlayerHelper.MediaState.ERROR:
                GUI.Label(new Rect(10, 20, 100, 30), new GUIContent("ERROR"));
                break;
            default:
                break;
        }

        // On a 1920x1080 screen, the video fills the full width at y=360 with height 360, and the
        // 256x256 icon sits at (832, 412), which is centred.
        if (vpb.mVideoTexture != null)
        {
            //画出视频
            GUI.DrawTexture(new Rect(0, Screen.height / 3, Screen.width, Screen.height / 3), vpb.mVideoTexture);

            //画出用于控制视频的按钮Icon
            GUI.DrawTexture(new Rect(Screen.width / 2 - 128, Screen.height / 2 - 128, 256, 256), vpb.GetIconTexture());
        }
    }
}

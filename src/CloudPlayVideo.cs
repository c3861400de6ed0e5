/*
 * Shows a video on a cloud-recognized target and tears it down when the target is lost. Init loads
 * the path once and calls FoundTarget, which stops the target finder so recognition stays off
 * until LostTarget runs. LostTarget hides the renderers, unloads and deinitializes the player, and
 * sets the cloud handler's curType to 0. It also clears trackables and restarts recognition, and
 * resets both flags so the next Init loads again.
 */
using UnityEngine;
using Vuforia;

public class CloudPlayVideo : MonoBehaviour
{
    public XCloudEventHandler cloud;
    public VideoPlaybackBehaviour video;
    [HideInInspector]
    public RenderHeads.Media.AVProVideo.MediaPlayer media;
    [HideInInspector]
    public RenderHeads.Media.AVProVideo.ApplyToMesh mesh;
    /// <summary>
    /// Both flags are reset together by LostTarget. FoundTarget acts only when isInit is set and
    /// isFound is not.
    /// </summary>
    public bool isInit;
    public bool isFound;
    GameObject icon;

    /// <summary>
    /// Only the first call after a reset loads the path; later calls go straight to FoundTarget.
    /// </summary>
    public void Init(string path)
    {
        if (!isInit)
        {
            video.m_path = path;
            video.Init(true);
            isInit = true;
        }
        FoundTarget();
    }

    //搜索到物体时执行动画和显示视频
    public void FoundTarget()
    {
        if (!isInit)
            return;

        if(!isFound)
        {
            // The renderers are switched to the video only when curType is 2. Otherwise the target
            // is still marked found, but nothing is shown.
            if (cloud != null && cloud.curType == 2)
            {
                GetComponent<Renderer>().enabled = false;
                icon.GetComponent<Renderer>().enabled = false;
                video.GetComponent<Renderer>().enabled = true;
                video.mIconPlane.GetComponent<Renderer>().enabled = true;
            }
            ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (objectTracker != null )
            {
                objectTracker.TargetFinder.Stop();
            }
            isFound = true;
            print("Found");
        }

    }

    //丢失物体的优化，清楚资源
    public void LostTarget()
    {
        if (isFound)
        {
            GetComponent<Renderer>().enabled = false;
            icon.GetComponent<Renderer>().enabled = false;
            video.GetComponent<Renderer>().enabled = false;
            video.mIconPlane.GetComponent<Renderer>().enabled = false;

            if (video != null && video.VideoPlayer != null)
            {
                video.VideoPlayer.Unload();
                video.VideoPlayer.Deinit();
            }
            
            cloud.curType = 0;

            ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (objectTracker != null)
            {
                // Clearing trackables and restarting recognition undoes the Stop in FoundTarget.
                objectTracker.TargetFinder.ClearTrackables(false);
                objectTracker.TargetFinder.StartRecognition();
            }
            isInit = false;
            isFound = false;
            print("Lost");
        }
    }

    /// <summary>
    /// Hides the icon when the first frame is ready and rewinds when playback finishes. Every
    /// event, handled or not, is logged.
    /// </summary>
    void OnVideoEvent(RenderHeads.Media.AVProVideo.MediaPlayer mp, RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType et)
    {
        switch (et)
        {
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FirstFrameReady:
                //播放器第一帧准备好，这个事件只会在视频首次播放的时候才被触发，重新载入的时候不会触发 
                icon.GetComponent<Renderer>().enabled = false;
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FinishedPlaying:
                //当视频播放完毕时也会触发该事件，可以在这里做视频播放完毕的处理 
                mp.Control.Rewind();
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FinishedStalling:
                //播放器加载完成，视频loading过程结束 
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.FinishedBuffering:
                //播放器缓冲完成 
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Started:
                //播放器开始播放 
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Paused:
                //视频暂停，这个暂停是指调用video.Pause产生的效果 
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Stalled:
                //播放器开始加载视频，阻遏发生，加载过程中会不断触发这个事件，用来告诉上层应用视频加载的进度 
                break;
            case RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType.Error:
                //视频播放过程中出现的错误在这里获取到 
                break;
            default:
                break;
        }
        print("----" + et);
    }
    void Start()
    {
        mesh = GetComponent<RenderHeads.Media.AVProVideo.ApplyToMesh>();
        media = GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
        media.Events.AddListener(OnVideoEvent);

        // Needs a direct child named Icon. Without one, .gameObject throws and the rest of Start
        // is skipped.
        icon = transform.FindChild("Icon").gameObject;
        //调整视频图
        float x = Mathf.Abs(transform.localScale.x);
        float z = Mathf.Abs(transform.localScale.z);
        float u, v;
        if (x > z)
        {
            u = 0.5f * z / x;
            v = 0.5f;
        }
        else
        {
            u = 0.5f;
            v = 0.5f * x / z;
        }
        icon.transform.localScale = new Vector3(-u, 1, v);
        // Has effect only if isFound is already true at this point; otherwise this call changes
        // nothing.
        LostTarget();
    }
    void Update()
    {
        if (cloud != null && cloud.curType == 2 && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
            }
        }
    }
}

/*
 * Shows or hides a tracked target's child renderers and colliders as Vuforia reports the target
 * found or lost, and manages a child video. When the target is found, an auto-play video resumes
 * from its position, or restarts if it had ended, after other playing videos are paused. After a
 * loss, Update counts the elapsed time and pauses the video once more than two seconds have
 * passed, unless the target is found again first.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 识别图追踪事件处理
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;

    private bool mHasBeenFound;

    private bool mLostTracking;

    //丢失追踪后经过的时间
    private float mSecondsSinceLost;

    void Start()
    {
        // A TrackableBehaviour on the same object is needed, because OnTrackingLost logs its name.
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        // This hides the content until the first detection; Update ignores the loss because
        // mHasBeenFound is still false.
        OnTrackingLost();
    }

    void Update()
    {
        if (mHasBeenFound && mLostTracking)
        {
            //丢失超过2秒暂停视频
            if (mSecondsSinceLost > 2f)
            {
                VideoPlaybackBehaviour video = GetComponentInChildren<VideoPlaybackBehaviour>();
                if (video != null && video.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
                {
                    video.VideoPlayer.Pause();
                }
                // Clearing the flag makes the pause happen once per loss.
                mLostTracking = false;
            }
            mSecondsSinceLost += Time.deltaTime;
        }
    }

    /// <summary>
    /// 追踪状态改变
    /// </summary>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status counts as
        // lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

        VideoPlaybackBehaviour video = GetComponentInChildren<VideoPlaybackBehaviour>();
        // Only auto-play videos that can play on a texture are touched; any other status, such as
        // PLAYING, is left alone.
        if (video != null && video.AutoPlay && video.VideoPlayer.IsPlayableOnTexture())
        {
            VideoPlayerHelper.MediaState state = video.VideoPlayer.GetStatus();
            if (state == VideoPlayerHelper.MediaState.PAUSED ||
                state == VideoPlayerHelper.MediaState.READY ||
                state == VideoPlayerHelper.MediaState.STOPPED)
            {
                PauseOtherVideos(video);
                // Resumes from the current position instead of the start.
                video.VideoPlayer.Play(false, video.VideoPlayer.GetCurrentPosition());
            }
            else if (state == VideoPlayerHelper.MediaState.REACHED_END)
            {
                PauseOtherVideos(video);
                // An ended video restarts from zero.
                video.VideoPlayer.Play(false, 0f);
            }
        }

        mHasBeenFound = true;
        // Clearing mLostTracking also cancels a pause still pending from a recent loss.
        mLostTracking = false;
    }

    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
        Collider[] colliderComponents = GetComponentsInChildren<Collider>();

        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

        mLostTracking = true;
        // The timer restarts on each loss, so the two-second count runs from the latest one.
        mSecondsSinceLost = 0f;
    }

    /// <summary>
    /// 暂停其他正在播放的视频
    /// </summary>
    private void PauseOtherVideos(VideoPlaybackBehaviour currentVideo)
    {
        // Every active VideoPlaybackBehaviour in the scene is checked, so only the current video
        // keeps playing.
        VideoPlaybackBehaviour[] videos = FindObjectsOfType<VideoPlaybackBehaviour>();

        foreach (VideoPlaybackBehaviour video in videos)
        {
            if (video != currentVideo && video.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
            {
                video.VideoPlayer.Pause();
            }
        }
    }
}

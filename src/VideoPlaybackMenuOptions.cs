using UnityEngine;
using UnityEngine.UI;

public class VideoPlaybackMenuOptions : MenuOptions
{
    #region PRIVATE_MEMBER_VARIABLES

    private PlayVideo mPlayVideo;

    #endregion PRIVATE_MEMBER_VARIABLES

    #region MENU_OVERRIDE_METHODS

    protected override void Start()
    {
        base.Start();
        // Looked up once here; ToggleFullscreenMode relies on a PlayVideo existing in the scene.
        mPlayVideo = FindObjectOfType<PlayVideo>();
    }

    #endregion MENU_OVERRIDE_METHODS

    #region MENU_OPTIONS_SETTINGS_METHODS

    public void ToggleFullscreenMode()
    {
        Toggle toggle = FindUISelectableWithText<Toggle>("Fullscreen");
        // A missing "Fullscreen" toggle counts as off.
        mPlayVideo.playFullscreen = toggle ? toggle.isOn : false;

        if (mPlayVideo.playFullscreen)
        {
            VideoPlaybackBehaviour vpBehaviour = PickVideo();
            // Nothing starts if no clip is playing or the player cannot go fullscreen; the menu
            // still closes below.
            if (vpBehaviour != null && vpBehaviour.VideoPlayer.IsPlayableFullscreen())
            {
                // By default if a video is played in fullscreen mode the screen orientation changes
                // from LandscapeLeft to Portrait. Therefore, we force the orientation to landscape.
                Screen.orientation = ScreenOrientation.Landscape;

                // Seek to 0s to make sure we get a texture of the video and pause
                vpBehaviour.VideoPlayer.Pause();
                vpBehaviour.VideoPlayer.SeekTo(0.0f);

                // Show the busy icon in addition
                vpBehaviour.ShowBusyIcon();

                // The PlayFullscreenVideoAtEndOfFrame coroutine is started on this menu object
                StartCoroutine(PlayVideo.PlayFullscreenVideoAtEndOfFrame(vpBehaviour));
            }
        }

        CloseMenu();
    }

    #endregion

    #region PRIVATE_METHODS

    /// <summary>
    /// Returns the currently playing video, or null if none is playing
    /// </summary>
    private VideoPlaybackBehaviour PickVideo()
    {
        VideoPlaybackBehaviour[] vpBehaviours = FindObjectsOfType<VideoPlaybackBehaviour>();

        foreach (VideoPlaybackBehaviour vpBehaviour in vpBehaviours)
        {
            // With several clips playing, the first one found wins.
            if (vpBehaviour.CurrentState == VideoPlayerHelper.MediaState.PLAYING)
                return vpBehaviour;
        }

        return null;
    }

    #endregion
}

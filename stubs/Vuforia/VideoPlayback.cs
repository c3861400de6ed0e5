// Stand-in for Vuforia's video playback sample: VideoPlaybackBehaviour, VideoPlayerHelper, PlayVideo and
// MenuOptions (global namespace), written from the calls in src/. The player walks through its states
// in real (unscaled) time: READY LoadTime after loading, PLAYING on Play, REACHED_END after Duration.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// The phone's video player: any clip plays on a texture or full screen and lasts Duration seconds.
public class VideoPlayerHelper
{
    public enum MediaState { REACHED_END, PAUSED, STOPPED, PLAYING, READY, NOT_READY, ERROR, PLAYING_FULLSCREEN }

    public float Duration = 10f, LoadTime = 0.5f;
    bool initialized, loading;
    string filename;
    MediaState state = MediaState.NOT_READY;
    float position, loadedAt, playedAt;

    public string Filename { get { return filename; } }
    bool Playing { get { return state == MediaState.PLAYING || state == MediaState.PLAYING_FULLSCREEN; } }
    bool HasMedia { get { MediaState s = GetStatus(); return s != MediaState.NOT_READY && s != MediaState.ERROR; } }

    public bool Init() { initialized = true; return true; }
    public bool Deinit() { Unload(); bool was = initialized; initialized = false; return was; }

    /// Starts loading the clip: it is READY LoadTime seconds later, or in ERROR when there is no file name.
    public bool Load(string filename)
    {
        if (!initialized) return false;
        this.filename = filename;
        state = MediaState.NOT_READY;
        position = 0;
        loading = true;
        loadedAt = Time.unscaledTime;
        return true;
    }

    public bool Unload()
    {
        bool had = filename != null;
        filename = null;
        loading = false;
        state = MediaState.NOT_READY;
        position = 0;
        return had;
    }

    public MediaState GetStatus()
    {
        if (loading && Time.unscaledTime >= loadedAt + LoadTime)
        {
            loading = false;
            state = string.IsNullOrEmpty(filename) ? MediaState.ERROR : MediaState.READY;
        }
        if (Playing && GetCurrentPosition() >= Duration)
        {
            position = Duration;
            state = MediaState.REACHED_END;
        }
        return state;
    }

    public float GetCurrentPosition()
    {
        return Playing ? Mathf.Min(position + Time.unscaledTime - playedAt, Duration) : position;
    }

    public bool IsPlayableOnTexture() { return HasMedia; }
    public bool IsPlayableFullscreen() { return HasMedia; }

    public bool Play(bool fullScreen, float seekPosition)
    {
        if (!HasMedia) return false;
        position = Mathf.Clamp(seekPosition, 0, Duration);
        playedAt = Time.unscaledTime;
        state = fullScreen ? MediaState.PLAYING_FULLSCREEN : MediaState.PLAYING;
        return true;
    }

    public bool Pause()
    {
        if (GetStatus() != MediaState.PLAYING && state != MediaState.PLAYING_FULLSCREEN) return false;
        position = GetCurrentPosition();
        state = MediaState.PAUSED;
        return true;
    }

    public bool Stop()
    {
        if (!HasMedia) return false;
        position = 0;
        state = MediaState.STOPPED;
        return true;
    }

    public bool SeekTo(float seekPosition)
    {
        if (!HasMedia) return false;
        position = Mathf.Clamp(seekPosition, 0, Duration);
        playedAt = Time.unscaledTime;
        return true;
    }

    public override string ToString()
    {
        return (filename ?? "(none)") + " " + GetStatus() + " " + GetCurrentPosition().ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "/" + Duration + "s";
    }
}

/// A video on an AR target. It loads m_path at Start (or when Init is called), renders the clip onto its
/// own mesh, and shows on its "Icon" child the icon for the player's state (hidden while playing).
public class VideoPlaybackBehaviour : MonoBehaviour
{
    public string m_path = "";
    public bool AutoPlay;
    public Texture m_playTexture, m_busyTexture, m_errorTexture;
    public GameObject mIconPlane;
    public Texture mVideoTexture;
    bool playWhenReady;
    Texture icon;
    VideoPlayerHelper.MediaState shownState = VideoPlayerHelper.MediaState.NOT_READY;

    public VideoPlayerHelper VideoPlayer { get; private set; }
    public VideoPlayerHelper.MediaState CurrentState
    {
        get { return VideoPlayer != null ? VideoPlayer.GetStatus() : VideoPlayerHelper.MediaState.NOT_READY; }
    }

    void Awake()
    {
        VideoPlayer = new VideoPlayerHelper();
        if (mIconPlane == null)
        {
            Transform t = transform.Find("Icon");
            if (t != null) mIconPlane = t.gameObject;
        }
        // the art the scene gives, else blank textures of those names
        m_playTexture = m_playTexture ?? new Texture2D(1, 1) { name = "play" };
        m_busyTexture = m_busyTexture ?? new Texture2D(1, 1) { name = "busy" };
        m_errorTexture = m_errorTexture ?? new Texture2D(1, 1) { name = "error" };
        ShowIcon(m_busyTexture);
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(m_path) && VideoPlayer.Filename == null) Load();
    }

    /// Loads the clip at m_path; with playWhenReady it starts on the texture as soon as it is READY.
    public void Init(bool playWhenReady)
    {
        this.playWhenReady = playWhenReady;
        Load();
    }

    void Load()
    {
        VideoPlayer.Init();
        VideoPlayer.Load(m_path);
    }

    void Update()
    {
        VideoPlayerHelper.MediaState s = CurrentState;
        if (s == VideoPlayerHelper.MediaState.READY)
        {
            if (mVideoTexture == null)
            {
                mVideoTexture = new Texture2D(640, 360) { name = "video" };
                Renderer r = GetComponent<Renderer>();
                if (r != null && r.material != null) r.material.mainTexture = mVideoTexture;
            }
            if (playWhenReady)
            {
                playWhenReady = false;
                VideoPlayer.Play(false, 0);
                s = CurrentState;
            }
        }
        if (s == shownState) return;
        shownState = s;
        if (s == VideoPlayerHelper.MediaState.PLAYING || s == VideoPlayerHelper.MediaState.PLAYING_FULLSCREEN)
        {
            if (mIconPlane != null) mIconPlane.SetActive(false);
        }
        else ShowIcon(s == VideoPlayerHelper.MediaState.NOT_READY ? m_busyTexture : s == VideoPlayerHelper.MediaState.ERROR ? m_errorTexture : m_playTexture);
    }

    public void ShowBusyIcon() { ShowIcon(m_busyTexture); }

    void ShowIcon(Texture texture)
    {
        icon = texture;
        if (mIconPlane == null) return;
        mIconPlane.SetActive(true);
        Renderer r = mIconPlane.GetComponent<Renderer>();
        if (r != null && r.material != null) r.material.mainTexture = texture;
    }

    /// The icon last shown for the video's state.
    public Texture GetIconTexture() { return icon; }
}

/// The sample's playback settings: whether a tapped video goes full screen.
public class PlayVideo : MonoBehaviour
{
    public bool playFullscreen = true;

    /// Waits for the end of the frame, then plays the clip full screen from where it is.
    public static IEnumerator PlayFullscreenVideoAtEndOfFrame(VideoPlaybackBehaviour video)
    {
        yield return new WaitForEndOfFrame();
        video.VideoPlayer.Play(true, video.VideoPlayer.GetCurrentPosition());
    }
}

/// The sample's options menu: the panels under this object. Its labels are read at Start; CloseMenu
/// hides the panels while this object keeps running.
public class MenuOptions : MonoBehaviour
{
    Text[] labels = new Text[0];

    protected virtual void Start()
    {
        labels = GetComponentsInChildren<Text>(true);
    }

    /// The control of type T whose label reads text, or null.
    protected T FindUISelectableWithText<T>(string text) where T : Selectable
    {
        foreach (Text label in labels)
        {
            if (label == null || label.text != text) continue;
            T control = label.GetComponentInParent<T>();
            if (control != null) return control;
        }
        return null;
    }

    public void CloseMenu()
    {
        foreach (Transform panel in transform) panel.gameObject.SetActive(false);
    }
}

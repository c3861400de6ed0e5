// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): MediaPlayer, its Control and Events,
// MediaPlayerEvent and ApplyToMesh, written from the calls in src/. (src/ holds the namespace's
// Interfaces.cs; IMediaControl, which src/ calls through, is not in it, so it is here.) The player
// walks through a clip of Duration seconds in real (unscaled) time, firing its events as it goes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Rewind();
        bool IsPlaying();
    }

    /// The player's events; listeners take the player and the event, as the inspector wires them
    /// (for a private handler: Delegate.CreateDelegate(typeof(Action<MediaPlayer, MediaPlayerEvent.EventType>), target, "OnVideoEvent")).
    public class MediaPlayerEvent
    {
        public enum EventType { ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Paused, Stalled, FinishedStalling, FinishedBuffering, Error }

        readonly List<Action<MediaPlayer, EventType>> listeners = new List<Action<MediaPlayer, EventType>>();

        public void AddListener(Action<MediaPlayer, EventType> call) { listeners.Add(call); }
        public void Invoke(MediaPlayer player, EventType et)
        {
            foreach (Action<MediaPlayer, EventType> call in listeners.ToArray()) call(player, et);
        }
    }

    /// Opens m_VideoPath at Start (m_AutoOpen). A frame later it is ReadyToPlay and, with m_AutoStart,
    /// plays: Started, then FirstFrameReady on the first frame shown, FinishedPlaying at the end
    /// (or back to the start with m_Loop). Every event fired is kept in FiredEvents.
    public class MediaPlayer : MonoBehaviour, IMediaControl
    {
        public string m_VideoPath = "";
        public bool m_AutoOpen = true, m_AutoStart = true, m_Loop;
        public float Duration = 10f;
        public List<MediaPlayerEvent.EventType> FiredEvents = new List<MediaPlayerEvent.EventType>();
        MediaPlayerEvent events = new MediaPlayerEvent();
        bool opened, firstFrame;

        public MediaPlayerEvent Events { get { return events; } }
        public IMediaControl Control { get { return this; } }
        public bool IsReady { get; private set; }
        public bool Playing { get; private set; }
        public bool Finished { get; private set; }
        public float CurrentTime { get; private set; }
        public Texture Texture { get; private set; }

        internal override void OnCloned()
        {
            base.OnCloned();
            events = new MediaPlayerEvent();
            FiredEvents = new List<MediaPlayerEvent.EventType>();
        }

        void Start()
        {
            if (m_AutoOpen && !string.IsNullOrEmpty(m_VideoPath)) opened = true;
        }

        void Fire(MediaPlayerEvent.EventType et)
        {
            FiredEvents.Add(et);
            events.Invoke(this, et);
        }

        void Update()
        {
            if (!opened) return;
            if (Playing)
            {
                CurrentTime += Time.unscaledDeltaTime;
                if (!firstFrame)
                {
                    firstFrame = true;
                    Fire(MediaPlayerEvent.EventType.FirstFrameReady);
                }
                if (CurrentTime >= Duration)
                {
                    if (m_Loop) CurrentTime %= Duration;
                    else
                    {
                        CurrentTime = Duration;
                        Playing = false;
                        Finished = true;
                        Fire(MediaPlayerEvent.EventType.FinishedPlaying);
                    }
                }
            }
            if (!IsReady)
            {
                IsReady = true;
                Texture = new Texture2D(640, 360) { name = m_VideoPath };
                Fire(MediaPlayerEvent.EventType.ReadyToPlay);
                if (m_AutoStart) Play();
            }
        }

        /// Plays from where the clip is; a finished clip starts again.
        public void Play()
        {
            if (!IsReady || Playing) return;
            if (Finished) CurrentTime = 0;
            Finished = false;
            Playing = true;
            Fire(MediaPlayerEvent.EventType.Started);
        }

        public void Pause()
        {
            if (!Playing) return;
            Playing = false;
            Fire(MediaPlayerEvent.EventType.Paused);
        }

        /// Back to the start; a playing clip keeps playing.
        public void Rewind()
        {
            CurrentTime = 0;
            Finished = false;
        }

        public bool IsPlaying() { return Playing; }
    }

    /// Shows the player's frames on this object's mesh.
    public class ApplyToMesh : MonoBehaviour
    {
        public MediaPlayer Player;
        public Renderer MeshRenderer;

        void Start()
        {
            if (MeshRenderer == null) MeshRenderer = GetComponent<Renderer>();
        }

        void Update()
        {
            if (Player == null || Player.Texture == null || MeshRenderer == null || MeshRenderer.material == null) return;
            MeshRenderer.material.mainTexture = Player.Texture;
        }
    }
}

// Stand-in for Unity's audio (UnityEngine): AudioClip, AudioSource and AudioListener on a silent phone.
// A source plays for its clip's length in real time; every clip started is listed in AudioSource.played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;
        public AudioClip() { }
        /// A clip as the scene gives it: its name and its length in seconds.
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }
        public float length { get { return m_Length; } }
    }

    public sealed class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        /// The names of the clips started, in order, by any source (Play, PlayOneShot, PlayClipAtPoint).
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public float time;
        bool playing, paused;
        float oneShotLeft;

        public bool isPlaying { get { return playing && !paused || oneShotLeft > 0; } }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            playing = true; paused = false; time = 0;
            played.Add(clip.name);
        }
        public void Pause() { if (playing) paused = true; }
        public void Stop() { playing = paused = false; time = 0; oneShotLeft = 0; }

        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null || !CanPlay()) return;
            played.Add(c.name);
            oneShotLeft = Mathf.Max(oneShotLeft, c.length / Mathf.Max(0.01f, Mathf.Abs(pitch)));
        }

        /// A temporary "One shot audio" object at the point, gone when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume;
            s.Play();
            Destroy(go, clip.length * Mathf.Max(0.01f, Time.timeScale));
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        // audio runs on real time, not on the scaled clock
        void Update()
        {
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (oneShotLeft > 0) oneShotLeft = Mathf.Max(0, oneShotLeft - Time.unscaledDeltaTime);
            if (!playing || paused) return;
            if (clip == null) { Stop(); return; }
            time += dt;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0 ? time % clip.length : 0;
            else Stop();
        }
    }
}

// Stand-in for Unity's animation (UnityEngine): the legacy Animation with its clips and states, and the
// Animator with its parameters and states, both timed by the scaled clock. Clip and state lengths come
// from the scene; animation events come from the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        float m_Length;
        public WrapMode wrapMode;
        public AnimationClip() { }
        /// A clip as the scene gives it: its name and its length in seconds.
        public AnimationClip(string name, float length) { this.name = name; m_Length = length; }
        public float length { get { return m_Length; } }
    }

    public sealed class AnimationEvent
    {
        public string functionName = "", stringParameter = "";
        public int intParameter;
        public float floatParameter, time;
        public Object objectReferenceParameter;
    }

    public sealed class AnimationState
    {
        public string name;
        public float speed = 1, time, weight = 1;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip.length; } }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }
        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        internal override void OnCloned() { base.OnCloned(); states = states.Select(s => s.Copy()).ToList(); }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }
        /// The names of the states playing now.
        public string[] playing { get { return states.Where(s => s.enabled).Select(s => s.name).ToArray(); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = states.FirstOrDefault(x => x.clip == clip);
            if (s == null) { AddClip(clip, clip.name); s = this[clip.name]; }
            return Play(s.name);
        }
        /// Stops the other states; a stopped state starts from its beginning, a playing one goes on.
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0; }
            if (!s.enabled) { s.enabled = true; s.time = s.speed < 0 ? s.length : 0; }
            return true;
        }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0; }

        void OnEnable() { if (playAutomatically) Play(); }

        void Update()
        {
            foreach (AnimationState s in states.Where(x => x.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong) continue;
                bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
                if (!ended) continue;
                if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
                else { s.enabled = false; s.time = 0; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime, length;
        public bool loop;
        public bool IsName(string stateName) { return stateName == name || stateName == "Base Layer." + name; }
    }

    /// The scene gives an Animator its states (AddState; the first is the entry) and the transitions
    /// between them (AddTransition); parameters, triggers and Play move it from state to state.
    public class Animator : Behaviour
    {
        class State { public string name, next; public float length; public bool loop; }
        class Transition { public string from, to, parameter; public object value; }

        List<State> states = new List<State>();
        List<Transition> transitions = new List<Transition>();
        Dictionary<string, object> m_Values = new Dictionary<string, object>();
        HashSet<string> triggers = new HashSet<string>();
        State current;
        float time;
        public float speed = 1;

        internal override void OnCloned()
        {
            base.OnCloned();
            states = states.ToList(); transitions = transitions.ToList();
            m_Values = new Dictionary<string, object>(m_Values); triggers = new HashSet<string>(triggers);
        }

        /// The state playing now, and how far into it (seconds).
        public string currentState { get { return current != null ? current.name : ""; } }
        public float stateTime { get { return time; } }
        /// The last trigger set, and every parameter's value.
        public string lastTrigger { get; private set; }
        public Dictionary<string, object> values { get { return m_Values; } }

        /// A state of this length; one that does not loop goes on to `next` when it ends, if given.
        public void AddState(string name, float length, bool loop = false, string next = null)
        {
            states.Add(new State { name = name, length = length, loop = loop, next = next });
        }
        /// From the state `from` (null: from any state) to `to` when the parameter is set (a trigger, or a
        /// bool that is true) or, with a value, when it equals the value. A trigger is used up by it.
        public void AddTransition(string from, string to, string parameter, object value = null)
        {
            transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
        }

        State Find(string name)
        {
            State s = states.FirstOrDefault(x => x.name == name);
            if (s == null) states.Add(s = new State { name = name, length = 1, loop = true });
            return s;
        }
        void Enter(State s) { current = s; time = 0; }
        /// Back to the entry state with no parameters set.
        public void Rebind() { m_Values.Clear(); triggers.Clear(); current = null; time = 0; }

        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(Find(stateName));
            time = Mathf.Max(0, normalizedTime) * current.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null && states.Count > 0) Enter(states[0]);
            return current == null ? new AnimatorStateInfo { name = "" }
                : new AnimatorStateInfo { name = current.name, length = current.length, loop = current.loop, normalizedTime = current.length > 0 ? time / current.length : 0 };
        }

        public void SetTrigger(string name) { m_Values[name] = true; triggers.Add(name); lastTrigger = name; }
        public void ResetTrigger(string name) { m_Values[name] = false; triggers.Add(name); }
        public void SetBool(string name, bool value) { m_Values[name] = value; }
        public bool GetBool(string name) { object v; return m_Values.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_Values[name] = value; }
        public int GetInteger(string name) { object v; return m_Values.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { object v; return m_Values.TryGetValue(name, out v) && v is float ? (float)v : 0; }

        void Update()
        {
            if (current == null)
            {
                if (states.Count == 0) return;
                Enter(states[0]);
            }
            time += Time.deltaTime * speed;
            foreach (Transition t in transitions)
            {
                object v;
                if (t.from != null ? t.from != current.name : t.to == current.name) continue;
                if (!m_Values.TryGetValue(t.parameter, out v) || !Equals(v, t.value ?? true)) continue;
                if (triggers.Contains(t.parameter)) m_Values[t.parameter] = false;
                Enter(Find(t.to));
                return;
            }
            if (!current.loop && current.next != null && time >= current.length) Enter(Find(current.next));
        }
    }
}

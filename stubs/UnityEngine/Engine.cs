// Stand-in for Unity's engine (UnityEngine): the player loop that runs the scripts' messages,
// coroutines, Invoke and Destroy, frame by frame, as the host asks; plus Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public int priority;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal Func<bool> Waiting;
        internal bool EndOfFrame, FixedStep, Done;
        internal int Frame;
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad;
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Returns the raw deltaTime in this stub, with no smoothing, unlike Unity, which smooths
        /// the value over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
    }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Behaviour> pendingAwake;
        public static event Action BeforeUpdate, AfterFixedStep, EndOfFrame;

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time, Repeat; }

        internal static void Register(GameObject g) { objects.Add(g); }
        public static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        /// While a scene is being built, Awake and OnEnable wait until it is whole, as when Unity loads one.
        public static void BeginLoad() { pendingAwake = new List<Behaviour>(); }
        public static void EndLoad()
        {
            List<Behaviour> list = pendingAwake; pendingAwake = null;
            foreach (Behaviour b in list) if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !c.gameObject.activeInHierarchy) return;
            if (pendingAwake != null) pendingAwake.Add(b); else Wake(b);
        }
        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enableSent) { b.enableSent = true; Message(b, "OnEnable"); }
        }
        internal static void ActiveChanged(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (active) { b.enableSent = false; if (pendingAwake != null) pendingAwake.Add(b); else Wake(b); }
            else
            {
                if (b.enabled && b.awoken) Message(b, "OnDisable");
                if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, r => true);
            }
        }

        public static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + "." + name + withArg;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return methods[key] = m;
        }

        /// Calls a message by name, private ones too; an exception is logged and the frame goes on.
        public static bool Call(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }
        internal static void Message(Component c, string name) { Call(c, name, null, false); }

        static IEnumerable<Behaviour> Live()
        {
            return objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.ToList()).OfType<Behaviour>();
        }
        static void Broadcast(string name)
        {
            foreach (Behaviour b in Live().ToList())
                if (b.isActiveAndEnabled && b.started) Message(b, name);
        }

        /// One frame of the player loop, dt seconds of real time long.
        public static void Step(float dt)
        {
            Time.frameCount++;
            // The real-time clocks move only by the dt given to Step, not by wall-clock time as in
            // Unity.
            Time.unscaledDeltaTime = dt; Time.unscaledTime += dt; Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale; Time.time += Time.deltaTime; Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (Behaviour b in Live().ToList())
                if (b.isActiveAndEnabled && b.awoken && !b.started) { b.started = true; Message(b, "Start"); }

            // This stub places no limit on how many fixed steps one frame can catch up on. Unity
            // caps how far a single frame advances time with Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                float keep = Time.deltaTime;
                Time.fixedTime += Time.fixedDeltaTime; Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                if (AfterFixedStep != null) AfterFixedStep();
                Resume(c => c.FixedStep);
                Time.deltaTime = keep;
            }
            if (BeforeUpdate != null) BeforeUpdate();
            Broadcast("Update");
            RunInvokes();
            Resume(c => !c.FixedStep && !c.EndOfFrame);
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, while Unity calls it once for each GUI event,
            // usually at least twice per frame.
            Broadcast("OnGUI");
            Resume(c => c.EndOfFrame);
            if (EndOfFrame != null) EndOfFrame();
            foreach (var d in destroyQueue.ToList())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }

        // coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { Owner = owner, Routine = routine, MethodName = name };
            if (routine == null) return c;
            c.Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) { c.Done = true; coroutines.Remove(c); }
        }
        static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done || !phase(c)) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; coroutines.Remove(c); continue; }
                if (c.Frame == Time.frameCount && !c.EndOfFrame || c.Waiting != null && c.Waiting()) continue;
                Advance(c);
            }
        }
        static void Advance(Coroutine c)
        {
            c.Waiting = null; c.EndOfFrame = c.FixedStep = false; c.Frame = Time.frameCount;
            while (c.Stack.Count > 0)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.Stack.Clear(); break; }
                if (!more) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.Stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; c.Waiting = () => Time.time < until - 1e-5f; }
                else if (y is WaitForEndOfFrame) c.EndOfFrame = true;
                else if (y is WaitForFixedUpdate) c.FixedStep = true;
                else if (y is Coroutine) { Coroutine other = (Coroutine)y; c.Waiting = () => !other.Done && other.Stack.Count > 0; }
                else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; c.Waiting = () => !op.isDone; }
                else if (y is CustomYieldInstruction) { CustomYieldInstruction w = (CustomYieldInstruction)y; c.Waiting = () => w.keepWaiting; }
                return;
            }
            c.Done = true;
            coroutines.Remove(c);
        }

        // Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.Owner == (object)owner && i.Method == method); }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToList())
            {
                if (i.Owner.destroyed) { invokes.Remove(i); continue; }
                if (i.Time > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.Repeat > 0) i.Time += i.Repeat; else invokes.Remove(i);
                if (i.Repeat > 0 && !i.Owner.isActiveAndEnabled) continue;
                Call(i.Owner, i.Method, null, false);
            }
        }

        // Destroy
        internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                List<Transform> tree = g.transform.SubTree().ToList();
                foreach (Component c in tree.SelectMany(t => t.gameObject.components).ToList()) DestroyComponent(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (Transform t in tree) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
            }
            else if (o is Component && !(o is Transform)) { DestroyComponent((Component)o); ((Component)o).gameObject.components.Remove((Component)o); }
            else { if (o is Texture2D) Texture2D.alive--; o.destroyed = true; }
        }
        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable");
                Message(b, "OnDestroy");
            }
            if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c, r => true); CancelInvoke((MonoBehaviour)c, null); }
            c.destroyed = true;
        }

        // Instantiate: copies the hierarchy and points the references inside it at the copies
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null) { Object o = original.ShallowCopy(); o.OnCloned(); return o; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(srcGo.transform, map).gameObject;
            foreach (var pair in map) if (pair.Value is Component) Remap((Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.ownScene = SceneManagement.SceneManager.GetActiveScene();
            copy.name = srcGo.name + "(Clone)";
            if (copy.activeInHierarchy)
                foreach (Behaviour b in copy.transform.SubTree().SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToList())
                    if (b.gameObject.activeInHierarchy) { if (pendingAwake != null) pendingAwake.Add(b); else Wake(b); }
            return map[original];
        }
        static Transform CopyTree(Transform src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.gameObject.layer, activeSelfFlag = src.gameObject.activeSelf };
            map[src.gameObject] = g;
            g.components.Clear();
            foreach (Component c in src.gameObject.components)
            {
                Component n = (Component)c.ShallowCopy();
                n.OnCloned(); n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.children) CopyTree(child, map).SetParent(g.transform, false);
            return g.transform;
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // This stub points references in every instance field, including private and
            // non-serialized ones, at the copies. Unity's Instantiate remaps only serialized
            // fields.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Transform) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object; Object n;
                    if (o != null && map.TryGetValue(o, out n)) f.SetValue(c, n);
                    else if (v is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++) { o = a.GetValue(i) as Object; if (o != null && map.TryGetValue(o, out n)) a.SetValue(n, i); }
                        f.SetValue(c, a);
                    }
                }
        }

        /// Clears everything: the objects, the clock and the queues (a fresh start for a test).
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingAwake = null;
            BeforeUpdate = AfterFixedStep = EndOfFrame = null;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.fixedTime = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1; Time.frameCount = 0;
        }
    }
}

// The host: plays Unity's and the Android activity's part. It loads a scene, runs frames and turns the
// commands of DESIGN.md (The host) into input, events and prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class Host
{
    /// <summary>
    /// Length of one frame in seconds: Frames steps by it, wait turns seconds into frames with it,
    /// and each touch reports it as deltaTime.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    readonly TextWriter output;
    /// <summary>
    /// Last position of each finger id from the previous touch command, used to tell Began from
    /// Moved or Stationary and to work out deltaPosition.
    /// </summary>
    readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
    /// <summary>
    /// Keys pressed by key commands; Frames keeps them down for one frame and then releases them.
    /// </summary>
    readonly List<KeyCode> keysToRelease = new List<KeyCode>();
    Touch[] touches = new Touch[0];

    /// <summary>
    /// Clears the engine classes' shared static state first, then sends log messages and Android
    /// calls to output, and registers the scenes last.
    /// </summary>
    public Host(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        SceneManager.Reset();
        Input.Reset();
        Screen.orientation = ScreenOrientation.Portrait;
        GUI.Reset();
        Vuforia.CameraDevice.Reset();
        Vuforia.TrackerManager.Reset();
        AssetBundle.UnloadAllAssetBundles(true);
        AudioSource.played.Clear();
        WebCamTexture.history.Clear();
        Application.ClearLogHandlers();
        Application.logMessageReceived += (text, stack, type) =>
            output.WriteLine("[" + (type == LogType.Log ? "log" : type == LogType.Warning ? "warning" : "error") + "] " + text);
        AndroidJavaObject.Reset();
        AndroidJavaObject.Received += call => output.WriteLine("[android] " + call);
        Scenes.Register();
    }

    public void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        SceneManager.RunPending();
    }

    public void Run(string line)
    {
        // a word in double quotes may hold spaces, as a PATH under "UI Root" does
        string[] a = System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // Blank lines and lines whose first word starts with # are ignored.
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        // Any exception from a command prints as [host], the command word and its message, and the
        // script carries on: a click on a missing path prints [host] click: no object and the
        // path.
        try { Command(a, line.Trim()); }
        catch (Exception e) { output.WriteLine("[host] " + a[0] + ": " + e.Message); }
    }

    void Command(string[] a, string line)
    {
        switch (a[0])
        {
            case "frames": Frames(int.Parse(a[1])); break;
            // Seconds round up to whole frames; the 0.001 keeps an exact multiple from gaining a
            // frame through float error, so wait 1 gives 30 frames and wait 0.05 gives ceil(1.499)
            // = 2.
            case "wait": Frames(Mathf.CeilToInt(F(a[1]) / FrameTime - 0.001f)); break;
            case "click": UICamera.Notify(Find(a[1]), "OnClick", null); break;
            case "select": UICamera.Notify(Find(a[1]), "OnSelect", bool.Parse(a[2])); break;
            case "drag": UICamera.Notify(Find(a[1]), "OnDrag", new Vector2(F(a[2]), F(a[3]))); break;
            case "drop": Drop(Find(a[1]), a.Length > 2 ? Find(a[2]) : null); break;
            case "track": Find(a[1]).GetComponent<Vuforia.TrackableBehaviour>().OnTrackerUpdate((Vuforia.TrackableBehaviour.Status)Enum.Parse(typeof(Vuforia.TrackableBehaviour.Status), a[2])); break;
            case "cloud":
                string meta = a.Length > 2 ? a[2] : "";
                // The target name is the metadata's file name without extension: metadata
                // models/cat.xml gives TargetName cat; with no metadata both are empty.
                Find(a[1]).GetComponent<Vuforia.CloudRecoBehaviour>().OnSearchResult(new Vuforia.TargetFinder.TargetSearchResult { TargetName = System.IO.Path.GetFileNameWithoutExtension(meta), MetaData = meta }); break;
            // The argument is the rest of the raw line after the method name, spaces kept: send
            // Player SetName Big Bob passes Big Bob; a missing receiver is silent.
            case "send": Find(a[1]).SendMessage(a[2], a.Length > 3 ? line.Substring(line.IndexOf(a[2]) + a[2].Length).Trim() : "", SendMessageOptions.DontRequireReceiver); break;
            case "touch": Touch(a.Skip(1).Select(F).ToArray()); break;
            case "release": Release(); break;
            case "mouse": Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0); break;
            case "mousedown": Input.SetMouseButton(0, true); break;
            case "mouseup": Input.SetMouseButton(0, false); break;
            case "key":
                KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.SetKey(k, true); keysToRelease.Add(k); break;
            // The axis name is everything between axis and the last space, so it may hold spaces:
            // axis Mouse X 0.5 sets Mouse X to 0.5.
            case "axis": Input.SetAxis(line.Substring(5, line.LastIndexOf(' ') - 5).Trim(), F(a[a.Length - 1])); break;
            case "accel": Input.acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); break;
            case "guiclick": GUI.Click(line.Substring(8).Trim()); break;
            case "move": Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
            case "rotate": Find(a[1]).transform.eulerAngles = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
            case "anim": AnimationEvent(Find(a[1]), a[2], a.Length > 3 ? a[3] : null); break;
            case "dump": Dump(Find(a[1])); break;
            case "tree": foreach (GameObject g in Engine.AllObjects()) output.WriteLine(PathOf(g.transform) + (g.activeSelf ? "" : " (inactive)")); break;
            default: output.WriteLine("[host] unknown command: " + a[0]); break;
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so 0.5 reads the same in every locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// Runs n frames of 1/30 s; a touch that began or moved stands still the next frame.
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Input.SetTouches(touches);
            Engine.Step(FrameTime);
            foreach (KeyCode k in keysToRelease) Input.SetKey(k, false);
            keysToRelease.Clear();
            // An Ended touch is dropped after the one frame that reported it; the others stay
            // down, standing still with no delta, until the next touch or release.
            touches = touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
            if (touches.Length == 0) Input.SetTouches();
        }
    }

    /// <summary>
    /// With a UIDragDropItem the item handles the drop itself, even onto nothing; otherwise only a
    /// given target gets OnDrop with the dropped object.
    /// </summary>
    static void Drop(GameObject go, GameObject onto)
    {
        UIDragDropItem item = go.GetComponent<UIDragDropItem>();
        if (item != null) item.DragDrop(onto);
        else if (onto != null) UICamera.Notify(onto, "OnDrop", go);
    }

    /// <summary>
    /// Reads x y pairs, pair k being finger k, and ignores a trailing odd number. A finger new
    /// since the last touch Begins, an unmoved one is Stationary, a moved one Moved: touch 100 200
    /// then touch 110 200 gives Began, then Moved with delta (10, 0).
    /// </summary>
    void Touch(float[] p)
    {
        var list = new List<Touch>();
        for (int id = 0; id * 2 + 1 < p.Length; id++)
        {
            Vector2 pos = new Vector2(p[id * 2], p[id * 2 + 1]), old;
            bool had = fingers.TryGetValue(id, out old);
            list.Add(new Touch { fingerId = id, position = pos, deltaPosition = had ? pos - old : Vector2.zero, deltaTime = FrameTime, tapCount = 1,
                phase = !had ? TouchPhase.Began : pos == old ? TouchPhase.Stationary : TouchPhase.Moved });
            fingers[id] = pos;
        }
        // Fingers past the new count are forgotten without an Ended phase, so using them again
        // starts a new Began.
        foreach (int id in fingers.Keys.Where(id => id >= list.Count).ToList()) fingers.Remove(id);
        touches = list.ToArray();
        Input.mousePosition = list[0].position;
        Input.SetMouseButton(0, true);
    }

    /// <summary>
    /// Marks every current touch Ended for the next frame, after which Frames drops it, and forgets
    /// the fingers so the next touch command starts with Began.
    /// </summary>
    void Release()
    {
        touches = touches.Select(t => { t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero; return t; }).ToArray();
        fingers.Clear();
        Input.SetMouseButton(0, false);
    }

    /// An animation event: the method EVENT on the object's scripts, its argument as the method takes it.
    void AnimationEvent(GameObject go, string method, string arg)
    {
        foreach (Component c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = Engine.FindMethod(c.GetType(), method, arg != null);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object value = null;
            // A one-parameter method gets an AnimationEvent holding the argument and method name,
            // the argument itself for a string, or else the argument converted to the parameter's
            // type, 0 if none: anim Player Hit 3 calls Hit(int) with 3.
            if (ps.Length == 1)
            {
                Type t = ps[0].ParameterType;
                value = t == typeof(UnityEngine.AnimationEvent) ? new UnityEngine.AnimationEvent { stringParameter = arg, functionName = method }
                    : t == typeof(string) ? (object)arg : Convert.ChangeType(arg ?? "0", t, CultureInfo.InvariantCulture);
            }
            Engine.Call(c, method, value, ps.Length == 1);
        }
    }

    /// Finds an object by its path from its root, inactive objects too.
    public static GameObject Find(string path)
    {
        // Splits at the first slash into root name and the rest, outer slashes ignored: UI
        // Root/showGold/goldGameUI gives UI Root and showGold/goldGameUI.
        string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
        // Roots may share a name; the first in which the rest of the path resolves wins.
        foreach (GameObject g in Engine.AllObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
        {
            Transform t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        throw new ArgumentException("no object " + path);
    }

    /// <summary>
    /// Names from the root down joined by slashes, the form Find takes.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    void Dump(GameObject go)
    {
        Transform t = go.transform;
        output.WriteLine(PathOf(t) + " activeSelf=" + go.activeSelf + " activeInHierarchy=" + go.activeInHierarchy + " tag=" + go.tag);
        output.WriteLine("  position=" + t.position + " localPosition=" + t.localPosition + " eulerAngles=" + t.eulerAngles + " localScale=" + t.localScale);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            var parts = new List<string>();
            var shown = new HashSet<string>();
            // Walks up from the component's own type and stops at MonoBehaviour, Behaviour or
            // Component, leaving their members out; shown keeps a derived member from printing
            // again when a base level has the same name.
            for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (shown.Add(f.Name)) parts.Add(f.Name + "=" + Show(f.GetValue(c)));
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    // a renderer's material and materials make its own copies when read: its shared ones are shown
                    if (p.CanRead && p.GetIndexParameters().Length == 0 && !(c is Renderer && p.Name.StartsWith("material")) && shown.Add(p.Name))
                    {
                        object v;
                        try { v = p.GetValue(c); } catch { continue; }
                        parts.Add(p.Name + "=" + Show(v));
                    }
            }
            // enabled is declared on Behaviour, where the walk stops, so it is added by hand and
            // put first.
            if (c is Behaviour) parts.Insert(0, "enabled=" + ((Behaviour)c).enabled);
            output.WriteLine("  " + c.GetType().Name + (parts.Count > 0 ? " " + string.Join(" ", parts) : ""));
        }
    }

    static string Show(object v)
    {
        if (v == null || v is Object && !(Object)v) return "null";
        if (v is Object) return ((Object)v).name;
        // Strings are checked before IEnumerable, which they also are, so they print quoted rather
        // than as chars.
        if (v is string) return "\"" + v + "\"";
        // Floats show up to three decimals: 1.23456 prints 1.235 and 2 prints 2.
        if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
        // Collections print their first 20 items, each shown the same way.
        if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Take(20).Select(Show)) + "]";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}

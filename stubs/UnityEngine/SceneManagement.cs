// Stand-in for Unity's engine (UnityEngine.SceneManagement): scenes are built in code by builders
// that the host registers by name; loading one replaces the loaded objects but those kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int id;
        public string name { get; internal set; }
        public int handle { get { return id; } }
        /// <summary>
        /// The index is the scene's place in the order the host registered builders, not a build
        /// settings list, and it is -1 for a name never registered.
        /// </summary>
        public int buildIndex { get { return SceneManager.IndexOf(name); } }
        public bool isLoaded { get { int me = id; return me != 0 && SceneManager.loaded.Any(s => s.id == me); } }
        public bool IsValid() { return id != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            int me = id;
            return Engine.AllObjects().Where(g => g.transform.parent == null && g.ownScene.id == me).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.id == b.id; }
        public static bool operator !=(Scene a, Scene b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).id == id; }
        public override int GetHashCode() { return id; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> pending = new List<KeyValuePair<AsyncOperation, Action>>();
        static Scene active;
        static int nextId;
        static bool hooked;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// The host names each scene it can build.
        public static void Register(string name, Action build)
        {
            builders.RemoveAll(b => b.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, build));
        }
        internal static int IndexOf(string name) { return builders.FindIndex(b => b.Key == name); }
        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; active = s; return true; }
        public static Scene GetSceneByName(string name) { return loaded.LastOrDefault(s => s.name == name); }
        public static Scene GetSceneAt(int i) { return loaded[i]; }
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.transform.root.gameObject.ownScene = scene; }

        public static void LoadScene(int index) { LoadScene(builders[index].Key); }
        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            Hook();
            var op = new AsyncOperation { progress = 0.9f };
            pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(name, mode)));
        }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            Hook();
            var op = new AsyncOperation { progress = 0.1f };
            pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(name, mode)));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name)
        {
            Scene s = GetSceneByName(name);
            foreach (GameObject g in s.GetRootGameObjects()) Object.DestroyImmediate(g);
            loaded.Remove(s);
            // Destroys the scene's roots and drops the scene at once, then hands back a finished
            // operation, where Unity unloads over later frames.
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        // loads waiting at the end of a frame: a plain LoadScene at once, an async one when it may activate
        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.EndOfFrame += RunPending;
        }
        public static void RunPending()
        {
            foreach (var p in pending.ToList())
            {
                AsyncOperation op = p.Key;
                // Progress climbs a fixed 0.4 per frame, capped at 0.9, instead of following real
                // loading work as in Unity. For example, an async load starts at 0.1, reaches 0.5
                // and then 0.9, and loads at the second end of frame if allowed. A plain LoadScene
                // starts at 0.9 and loads at the first end of frame.
                op.progress = Math.Min(0.9f, op.progress + 0.4f);
                if (!op.allowSceneActivation || op.progress < 0.9f) continue;
                pending.Remove(p);
                p.Value();
                op.progress = 1; op.isDone = true;
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            int index = IndexOf(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.AllObjects().Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) Object.DestroyImmediate(g);
                loaded.Clear();
                Time.timeSinceLevelLoad = 0;
            }
            Scene scene = new Scene { id = ++nextId, name = name };
            loaded.Add(scene);
            Scene keep = active;
            active = scene;
            Engine.BeginLoad();
            try { builders[index].Value(); }
            finally
            {
                foreach (GameObject g in Engine.AllObjects().Where(g => g.transform.parent == null && g.ownScene.id == 0)) g.ownScene = scene;
                Engine.EndLoad();
            }
            if (mode == LoadSceneMode.Additive && keep.IsValid()) active = keep;
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        public static void Reset() { loaded.Clear(); pending.Clear(); active = new Scene(); sceneLoaded = null; hooked = false; }
    }
}

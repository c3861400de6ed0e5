// Stand-in for Unity's asset loading (UnityEngine): Resources.Load reads placeholder files under
// Assets/Resources, AssetBundle.LoadFromFile reads a bundle file, WWW fetches over real HTTP or from a
// file, and JsonUtility hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// A placeholder is a file per loadable path (any extension). A prefab's file lists the names of its
    /// components, one a line; it becomes a template object outside the scene, which Instantiate copies.
    /// Other assets come back blank, named after the path. The same path gives the same asset.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// $RESOURCES_PATH, else the nearest Assets/Resources (the project's src/Assets/Resources) from the current directory up.
        public static string root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("RESOURCES_PATH");
                if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    foreach (string assets in new[] { "Assets", Path.Combine("src", "Assets") })
                        if (Directory.Exists(Path.Combine(d.FullName, assets, "Resources"))) return Path.Combine(d.FullName, assets, "Resources");
                return Path.GetFullPath(Path.Combine("Assets", "Resources"));
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(root, path);
            if (!File.Exists(file))
            {
                string dir = Path.GetDirectoryName(file);
                file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file == null) return null;
            }
            bool prefab = type == typeof(Object) || type == typeof(GameObject);
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset) return asset;
            string name = Path.GetFileName(path);
            if (prefab) asset = Prefab(file, name);
            else
            {
                ConstructorInfo c = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .OrderBy(k => k.GetParameters().Length).FirstOrDefault();
                if (type.IsAbstract || c == null) return null;
                asset = (Object)c.Invoke(c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                asset.name = name;
            }
            return cache[key] = asset;
        }

        static GameObject Prefab(string file, string name)
        {
            // a prefab is an asset, not a loaded object: it leaves the engine's list at once, and its
            // components are added while it is inactive so that only its copies wake
            GameObject g = new GameObject(name);
            g.activeSelfFlag = false;
            Engine.DestroyNow(g);
            g.destroyed = g.transform.destroyed = false;
            foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                    .FirstOrDefault(x => (x.FullName == line || x.Name == line) && typeof(Component).IsAssignableFrom(x));
                if (t == null) Debug.LogWarning("The referenced script (" + line + ") on this Behaviour is missing!");
                else if (t != typeof(Transform)) g.AddComponent(t);
            }
            g.activeSelfFlag = true;
            return g;
        }
        static Type[] Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string path;
        byte[] data;
        AssetBundle() { }

        /// The bundle in that file; null if there is none or the same file is loaded already.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            if (loaded.Any(b => b.path == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path), path = full, data = File.ReadAllBytes(full) };
            loaded.Add(bundle);
            return bundle;
        }
        public static AssetBundle[] GetAllLoadedAssetBundles() { return loaded.ToArray(); }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in loaded.ToArray()) b.Unload(unloadAllObjects); }
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); data = null; destroyed = true; }
    }

    /// http(s) is fetched on a background task; file:// (and jar:file://...!/assets/, read from
    /// streamingAssetsPath) is read at once. A fetch ends at the soonest in the frame after it began;
    /// until it ends, each frame gives it up to 1/30 s of real time, as a frame of the player lasts.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile float fraction;
        byte[] data;
        string failure;
        Task fetch;
        int bornFrame, waitedFrame = -1;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://")) { bornFrame = Time.frameCount; fetch = Task.Run(Fetch); }
            else if (url.StartsWith("file://") || url.StartsWith("jar:file://"))
            {
                int apk = url.IndexOf("!/assets/");
                string path = apk >= 0 ? Path.Combine(Application.streamingAssetsPath, url.Substring(apk + 9)) : url.Substring(url.IndexOf("file://") + 7);
                path = Uri.UnescapeDataString(path);
                if (File.Exists(path)) Finish(File.ReadAllBytes(path), null);
                else Finish(null, "Couldn't open file " + path);
            }
            else Finish(null, url + " malformed");
        }

        async Task Fetch()
        {
            byte[] body = null;
            string err = null;
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                using (Stream s = await r.Content.ReadAsStreamAsync(cancel.Token))
                {
                    long? size = r.Content.Headers.ContentLength;
                    MemoryStream ms = new MemoryStream();
                    byte[] buffer = new byte[81920];
                    int n;
                    while ((n = await s.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                    {
                        ms.Write(buffer, 0, n);
                        if (size > 0) fraction = (float)ms.Length / size.Value;
                    }
                    body = ms.ToArray();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.Message; }
            Finish(body, err);
        }
        void Finish(byte[] body, string err) { data = body; failure = err; done = true; }

        bool Ready()
        {
            if (fetch == null || done && Time.frameCount != bornFrame) return done;
            if (Time.frameCount == bornFrame) return false;
            if (waitedFrame != Time.frameCount) { waitedFrame = Time.frameCount; fetch.Wait(33); }
            return done;
        }
        public override bool keepWaiting { get { return !Ready(); } }
        public bool isDone { get { return Ready(); } }
        public float progress { get { return Ready() ? 1 : fraction; } }
        public string error { get { return Ready() ? failure : null; } }
        public byte[] bytes { get { return Ready() && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        public void Dispose() { cancel.Cancel(); }
    }

    /// Like Unity's: public fields only, and a null string written as "".
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new EmptyForNull() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        foreach (JsonPropertyInfo p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList()) info.Properties.Remove(p);
                    }
                }
            }
        };

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }

        class EmptyForNull : JsonConverter<string>
        {
            public override bool HandleNull { get { return true; } }
            public override string Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o) { return reader.GetString(); }
            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions o) { writer.WriteStringValue(value ?? ""); }
        }
    }
}

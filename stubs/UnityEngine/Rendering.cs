// Stand-in for Unity's engine (UnityEngine): renderers, materials, shaders, textures with a real PNG
// encoder and decoder, cameras with perspective maths on the 1280x720 screen, the phone's web cameras
// and particle systems, written from the calls in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }
        /// The shader of that name, the same object for the same name.
        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name still gives a new shader here, so Find never returns null. Unity
            // returns null when no shader of that name exists.
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal Renderer owner;   // the renderer that made this copy through .material
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;

        Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>
        /// HasProperty knows only properties set on this material, so a new one has only _Color.
        /// Unity answers from the shader's property list, and there Standard also has _MainTex.
        /// </summary>
        public bool HasProperty(string property) { return floats.ContainsKey(property) || colors.ContainsKey(property) || textures.ContainsKey(property); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { Color v; return colors.TryGetValue(property, out v) ? v : Color.clear; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
        public Texture GetTexture(string property) { Texture v; return textures.TryGetValue(property, out v) ? v : null; }
    }

    /// Each renderer starts with its own "Default-Material", as a loaded scene's renderers have materials.
    public class Renderer : Component
    {
        Material[] shared = { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
        public bool enabled = true;

        internal override void OnCloned() { shared = (Material[])shared.Clone(); }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
        /// The first material, copied for this renderer alone the first time it is read.
        public Material material { get { return shared.Length > 0 ? Own(0) : null; } set { sharedMaterial = value; } }
        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return sharedMaterials; }
            set { sharedMaterials = value; }
        }
        Material Own(int i)
        {
            Material m = shared[i];
            if (m == null || m.owner == this) return m;
            return shared[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
        /// Goes up each time the texture's pixels are uploaded (Apply).
        public uint updateCount { get; internal set; }
    }

    /// Pixels are kept as RGBA bytes, the bottom row first, as Unity numbers them.
    public class Texture2D : Texture
    {
        byte[] pixels;
        public TextureFormat format { get; private set; }
        /// How many Texture2Ds are made and not destroyed: what the phone's texture memory holds.
        public static int alive;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format;
            pixels = new byte[width * height * 4];
            alive++;
        }
        internal override void OnCloned() { alive++; }

        /// Copies a rectangle of the screen; the stand-in screen is blank, so its pixels are opaque black.
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int sx = (int)source.x, sy = (int)source.y;
            for (int y = Math.Max(sy, 0); y < Math.Min(sy + (int)source.height, Screen.height); y++)
                for (int x = Math.Max(sx, 0); x < Math.Min(sx + (int)source.width, Screen.width); x++)
                {
                    int tx = destX + x - sx, ty = destY + y - sy;
                    if (tx < 0 || ty < 0 || tx >= w || ty >= h) continue;
                    int i = (ty * w + tx) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
        }
        public void Apply() { Apply(true); }
        public void Apply(bool updateMipmaps) { updateCount++; }

        public byte[] EncodeToPNG()
        {
            int ch = format == TextureFormat.RGB24 ? 3 : 4;
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * ch];   // filter type 0 (none) per row
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                        Buffer.BlockCopy(pixels, (y * w + x) * 4, row, 1 + x * ch, ch);
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = (byte)(ch == 3 ? 2 : 6);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// Reads a PNG (8 bits a channel, not interlaced) into this texture; false if it cannot.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is read here, while Unity's LoadImage also reads JPG data.
            if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            int iw = 0, ih = 0, depth = 0, type = 0, interlace = 0;
            byte[] palette = new byte[0], trns = new byte[0];
            MemoryStream idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = (int)ReadBigEndian(data, p);
                string kind = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                if (p + 12 + len > data.Length) return false;
                if (kind == "IHDR")
                {
                    iw = (int)ReadBigEndian(data, p + 8); ih = (int)ReadBigEndian(data, p + 12);
                    depth = data[p + 16]; type = data[p + 17]; interlace = data[p + 20];
                }
                else if (kind == "PLTE") palette = data.Skip(p + 8).Take(len).ToArray();
                else if (kind == "tRNS") trns = data.Skip(p + 8).Take(len).ToArray();
                else if (kind == "IDAT") idat.Write(data, p + 8, len);
                else if (kind == "IEND") break;
                p += 12 + len;
            }
            int ch = type == 0 || type == 3 ? 1 : type == 4 ? 2 : type == 2 ? 3 : type == 6 ? 4 : 0;
            if (iw <= 0 || ih <= 0 || depth != 8 || interlace != 0 || ch == 0) return false;
            int stride = iw * ch;
            byte[] raw = new byte[(stride + 1) * ih];
            try
            {
                idat.Position = 0;
                using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                    for (int n = 0, r; n < raw.Length; n += r)
                        if ((r = z.Read(raw, n, raw.Length - n)) == 0) return false;
            }
            catch (InvalidDataException) { return false; }
            byte[] img = new byte[stride * ih];
            for (int y = 0; y < ih; y++)
            {
                int f = raw[y * (stride + 1)], src = y * (stride + 1) + 1, dst = y * stride;
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= ch ? img[dst + i - ch] : 0, b = y > 0 ? img[dst + i - stride] : 0;
                    int c = i >= ch && y > 0 ? img[dst + i - ch - stride] : 0;
                    int pred = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
                    img[dst + i] = (byte)(raw[src + i] + pred);
                }
            }
            w = iw; h = ih; format = TextureFormat.ARGB32;
            pixels = new byte[iw * ih * 4];
            for (int y = 0; y < ih; y++)
                for (int x = 0; x < iw; x++)
                {
                    int s = y * stride + x * ch, d = ((ih - 1 - y) * iw + x) * 4;
                    byte r, g, b, al = 255;
                    if (type == 3)
                    {
                        int k = img[s];
                        if (k * 3 + 2 >= palette.Length) return false;
                        r = palette[k * 3]; g = palette[k * 3 + 1]; b = palette[k * 3 + 2];
                        if (k < trns.Length) al = trns[k];
                    }
                    else if (ch <= 2) { r = g = b = img[s]; if (ch == 2) al = img[s + 1]; }
                    else { r = img[s]; g = img[s + 1]; b = img[s + 2]; if (ch == 4) al = img[s + 3]; }
                    pixels[d] = r; pixels[d + 1] = g; pixels[d + 2] = b; pixels[d + 3] = al;
                }
            updateCount++;
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static uint ReadBigEndian(byte[] b, int at) { return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] buf = new byte[12 + data.Length];
            BigEndian(buf, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, buf, 8, data.Length);
            BigEndian(buf, 8 + data.Length, Crc32(buf, 4, 4 + data.Length));
            s.Write(buf, 0, buf.Length);
        }

        static uint[] crcTable;
        /// The CRC-32 of PNG chunks (polynomial 0xEDB88320).
        static uint Crc32(byte[] b, int start, int count)
        {
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }
    }

    public struct WebCamDevice
    {
        internal string m_Name;
        internal bool m_Front;
        public string name { get { return m_Name; } }
        public bool isFrontFacing { get { return m_Front; } }
    }

    /// A feed from one of the stand-in phone's cameras: it gives the size asked for (1280x720 if none).
    public class WebCamTexture : Texture
    {
        /// What the cameras were asked to do, e.g. "Play Camera 0 1330x700", for the host to print.
        public static readonly List<string> history = new List<string>();
        public string deviceName;
        public int requestedWidth, requestedHeight;
        public float requestedFPS;
        public bool isPlaying { get; private set; }
        string device;   // the camera this texture opened

        public static WebCamDevice[] devices
        {
            get
            {
                // The list is always the same two cameras, Camera 0 facing back and Camera 1
                // facing front. Unity lists the cameras the device really has.
                return new[] { new WebCamDevice { m_Name = "Camera 0", m_Front = false }, new WebCamDevice { m_Name = "Camera 1", m_Front = true } };
            }
        }

        public WebCamTexture() : this("", 0, 0, 0) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName ?? "";
            this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight; this.requestedFPS = requestedFPS;
            w = h = 16;
            name = "WebCamTexture " + this.deviceName;
        }

        public void Play()
        {
            if (isPlaying) return;
            device = deviceName == "" ? devices[0].name : deviceName;
            if (!devices.Any(d => d.name == device)) { Debug.LogError("Cannot find webcam device " + device); return; }
            // The size is set as soon as Play is called and always matches the request. In Unity
            // the texture stays 16x16 until the first frame arrives, and then takes a size the
            // camera supports, which may differ from the one asked for.
            w = requestedWidth > 0 ? requestedWidth : 1280;
            h = requestedHeight > 0 ? requestedHeight : 720;
            isPlaying = true;
            history.Add("Play " + device + " " + w + "x" + h);
        }
        public void Pause() { if (isPlaying) history.Add("Pause " + device); isPlaying = false; }
        public void Stop() { if (isPlaying) history.Add("Stop " + device); isPlaying = false; }
    }

    /// Perspective (or orthographic) projection onto the whole Screen, from the camera's transform;
    /// the camera looks down its local +z.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5;
        public bool orthographic;
        public DepthTextureMode depthTextureMode;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                    foreach (Camera c in g.GetComponents<Camera>())
                        if (c.enabled) return c;
                return null;
            }
        }

        /// <summary>
        /// Here aspect is fixed by the screen and cannot be set. In Unity it is a settable property
        /// that follows the camera's viewport rectangle.
        /// </summary>
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // half the height of the view at distance z
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * hh * aspect, (2 * p.y / Screen.height - 1) * hh, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(v.z);
            return new Vector3((v.x / (hh * aspect) + 1) / 2 * Screen.width, (v.y / hh + 1) / 2 * Screen.height, v.z);
        }
        /// A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    /// Plays for duration seconds of game time, or on and on when it loops.
    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5;
        float elapsed, resumedAt;
        bool running, paused;

        float Elapsed { get { return running ? elapsed + Time.time - resumedAt : elapsed; } }
        public bool isPlaying { get { return running && (loop || Elapsed < duration); } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !isPlaying && !paused; } }
        public float time { get { return loop ? Elapsed % duration : Math.Min(Elapsed, duration); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (p.isPlaying) continue;
                if (!p.paused) p.elapsed = 0;
                p.resumedAt = Time.time; p.running = true; p.paused = false;
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                if (p.isPlaying) { p.elapsed = p.Elapsed; p.running = false; p.paused = true; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p.running = p.paused = false; p.elapsed = 0; }
        }
        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}

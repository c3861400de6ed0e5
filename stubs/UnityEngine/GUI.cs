// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIContent, GUILayoutOption,
// written from the calls in src/. Nothing is painted: what OnGUI draws is recorded for the host, and a
// button is pressed when the host clicks its text (or the mouse is released inside its rectangle).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string type;
        internal readonly float value;
        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    public static class GUI
    {
        static readonly List<string> clicks = new List<string>();
        static readonly List<string> drawn = new List<string>();
        static int drawnFrame = -1;

        /// The host clicks the button with this text: the next button drawn with it returns true, once.
        public static void Click(string text) { clicks.Add(text); }
        /// What OnGUI drew in the current frame, e.g. "Label PLAYING", "Button Tex", "DrawTexture name".
        public static IList<string> Drawn { get { return drawnFrame == Time.frameCount ? drawn.AsReadOnly() : new List<string>().AsReadOnly(); } }
        /// Forgets clicks not yet taken and what was drawn (a fresh start for a test).
        public static void Reset() { clicks.Clear(); drawn.Clear(); drawnFrame = -1; }

        internal static void Record(string what)
        {
            if (drawnFrame != Time.frameCount) { drawn.Clear(); drawnFrame = Time.frameCount; }
            drawn.Add(what);
        }
        internal static bool Pressed(string text, Rect? rect)
        {
            Record("Button " + text);
            if (clicks.Remove(text)) return true;
            // GUI rectangles count y from the top of the screen, the mouse from the bottom
            return rect.HasValue && Input.GetMouseButtonUp(0)
                && rect.Value.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }

        public static bool Button(Rect position, string text) { return Pressed(text, position); }
        public static bool Button(Rect position, GUIContent content) { return Pressed(content.text, position); }
        public static void Label(Rect position, string text) { Record("Label " + text); }
        public static void Label(Rect position, GUIContent content) { Label(position, content.text); }
        public static void Box(Rect position, string text) { Record("Box " + text); }
        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
            Record("DrawTexture " + image.name);
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text, null); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label " + text); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
    }
}

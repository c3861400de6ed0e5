// Stand-in for Unity's Android bridge (UnityEngine): AndroidJavaClass and AndroidJavaObject. The Android
// activity is a stand-in: each call it receives is recorded as "method(arg, ...)" for the host to print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// Every call received, in order, and an event raised for each.
        public static readonly List<string> calls = new List<string>();
        public static event Action<string> Received;
        static readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            string line = methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
            calls.Add(line);
            if (Received != null) Received(line);
        }

        /// UnityPlayer's currentActivity is the stand-in activity; the phone has no other static fields.
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(AndroidJavaObject))) return (T)(object)activity;
            throw new InvalidOperationException("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
        }

        public void Dispose() { }

        /// Forgets the calls and the listeners (a fresh start for a test).
        public static void Reset() { calls.Clear(); Received = null; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

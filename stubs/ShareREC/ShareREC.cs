// Stand-in for ShareREC (cn.sharerec): the screen recorder. Each recording writes a small video file
// under persistentDataPath/ShareREC/, named by an increasing id; written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace cn.sharerec
{
    public class ShareREC : MonoBehaviour
    {
        public string AppKey, AppSecret;

        /// Called when a recording has stopped and its file is written.
        public static Action OnRecorderStoppedHandler;

        static ShareREC instance;
        static bool recording;
        static DateTime startDate;
        static float startTime;
        static int startFrame;
        /// Stopped recordings whose files are still being written: the frame they are done on, and their header.
        static readonly Queue<KeyValuePair<int, string>> finishing = new Queue<KeyValuePair<int, string>>();

        public static string VideoFolder { get { return Path.Combine(Application.persistentDataPath, "ShareREC"); } }
        public static bool IsRecording { get { return recording; } }

        /// A recorder whose component is gone (a new scene, a new run) leaves no recording or handler behind.
        void Awake()
        {
            if (!instance)
            {
                recording = false;
                OnRecorderStoppedHandler = null;
                finishing.Clear();
            }
            instance = this;
        }

        /// Finishes the files of the stopped recordings that are done by this frame.
        void Update()
        {
            while (finishing.Count > 0 && finishing.Peek().Key <= Time.frameCount) Save(finishing.Dequeue().Value);
        }

        /// The recorder works once its component is in the scene with an app key.
        public static bool IsAvailable()
        {
            return instance && !string.IsNullOrEmpty(instance.AppKey);
        }

        public static void StartRecorder()
        {
            if (recording)
            {
                Debug.LogWarning("ShareREC: already recording");
                return;
            }
            recording = true;
            startDate = DateTime.Now;
            startTime = Time.unscaledTime;
            startFrame = Time.frameCount;
            Debug.Log("ShareREC: recording started");
        }

        /// Ends the recording. As on the phone, the file is finished after the call returns: the
        /// stand-in writes it two frames later, then calls OnRecorderStoppedHandler.
        public static void StopRecorder()
        {
            if (!recording)
            {
                Debug.LogWarning("ShareREC: not recording");
                return;
            }
            recording = false;
            string header = string.Format(CultureInfo.InvariantCulture,
                "started: {0:yyyy-MM-dd HH:mm:ss}\nstopped: {1:yyyy-MM-dd HH:mm:ss}\nseconds: {2:0.###}\nframes: {3}\nsize: {4}x{5}\n",
                startDate, DateTime.Now, Time.unscaledTime - startTime, Time.frameCount - startFrame, Screen.width, Screen.height);
            finishing.Enqueue(new KeyValuePair<int, string>(Time.frameCount + 2, header));
        }

        static void Save(string header)
        {
            long[] ids = ListLocalVideos();
            long id = ids.Length > 0 ? ids.Max() + 1 : 1;
            string path = Path.Combine(VideoFolder, id + ".mp4");
            Directory.CreateDirectory(VideoFolder);
            File.WriteAllText(path, "ShareREC video\nid: " + id + "\n" + header);
            Debug.Log("ShareREC: recording " + id + " saved to " + path);
            if (OnRecorderStoppedHandler != null) OnRecorderStoppedHandler();
        }

        /// The ids of the recordings on the phone, oldest first.
        public static long[] ListLocalVideos()
        {
            if (!Directory.Exists(VideoFolder)) return new long[0];
            return Directory.GetFiles(VideoFolder, "*.mp4").Select(Path.GetFileNameWithoutExtension)
                .Where(n => n.Length > 0 && n.All(char.IsDigit)).Select(long.Parse).OrderBy(x => x).ToArray();
        }

        /// The file of recording id, or null when there is none.
        public static string GetLocalVideoPath(long id)
        {
            string path = Path.Combine(VideoFolder, id + ".mp4");
            return File.Exists(path) ? path : null;
        }
    }
}

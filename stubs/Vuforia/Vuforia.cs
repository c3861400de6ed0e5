// Stand-in for Vuforia: VuforiaBehaviour, CameraDevice, TrackableBehaviour, ITrackableEventHandler,
// TrackerManager, ObjectTracker and its TargetFinder, CloudRecoBehaviour and ICloudRecoEventHandler, written
// from the calls in src/. Vuforia starts when its behaviour starts; the host reports what the camera sees
// through TrackableBehaviour.OnTrackerUpdate, and what the cloud finds through CloudRecoBehaviour.OnSearchResult.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    /// Vuforia on the AR camera: at Start it opens the camera, starts the object tracker and counts as
    /// started; when destroyed it stops them again.
    public class VuforiaBehaviour : MonoBehaviour
    {
        public bool HasStarted { get; private set; }

        // what the host's dump shows of the device
        public CameraDevice.CameraDirection CameraDirection { get { return CameraDevice.Instance.Direction; } }
        public bool CameraRunning { get { return CameraDevice.Instance.IsStarted; } }
        public string CameraCalls { get { return string.Join(", ", CameraDevice.Calls); } }
        public bool TrackerActive { get { ObjectTracker t = TrackerManager.Instance.GetTracker<ObjectTracker>(); return t != null && t.IsActive; } }
        public bool Recognizing { get { ObjectTracker t = TrackerManager.Instance.GetTracker<ObjectTracker>(); return t != null && t.TargetFinder.IsRequesting; } }

        void Start()
        {
            CameraDevice camera = CameraDevice.Instance;
            if (!camera.IsInitialized) camera.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
            camera.Start();
            TrackerManager.Instance.InitTracker<ObjectTracker>().Start();
            HasStarted = true;
        }

        void OnDestroy()
        {
            if (!HasStarted) return;
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker != null) tracker.Stop();
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            HasStarted = false;
        }
    }

    /// The phone's camera: a rear and a front one. Every call is kept in Calls (and sent to Called) for the host.
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

        static CameraDevice instance = new CameraDevice();
        public static CameraDevice Instance { get { return instance; } }
        public static readonly List<string> Calls = new List<string>();
        public static event Action<string> Called;

        public CameraDirection Direction { get; private set; }
        public bool IsInitialized { get; private set; }
        public bool IsStarted { get; private set; }

        CameraDevice() { Direction = CameraDirection.CAMERA_BACK; }

        /// A fresh camera and an empty record (a new run of the host).
        public static void Reset() { instance = new CameraDevice(); Calls.Clear(); Called = null; }

        static void Record(string call)
        {
            Calls.Add(call);
            if (Called != null) Called(call);
        }

        /// Opens the camera in that direction; the default one is the rear camera. Fails if already open.
        public bool Init(CameraDirection direction)
        {
            Record("Init(" + direction + ")");
            if (IsInitialized) return false;
            Direction = direction == CameraDirection.CAMERA_FRONT ? CameraDirection.CAMERA_FRONT : CameraDirection.CAMERA_BACK;
            IsInitialized = true;
            return true;
        }

        public bool Deinit()
        {
            Record("Deinit");
            if (!IsInitialized) return false;
            IsStarted = false;
            IsInitialized = false;
            return true;
        }

        public bool Start()
        {
            Record("Start");
            if (!IsInitialized) return false;
            IsStarted = true;
            return true;
        }

        public bool Stop()
        {
            Record("Stop");
            if (!IsStarted) return false;
            IsStarted = false;
            return true;
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    /// A target Vuforia looks for. The host tells it what the camera sees with OnTrackerUpdate.
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string mTrackableName = "";
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        /// The target's name in its data set; the object's name when none is set.
        public string TrackableName { get { return string.IsNullOrEmpty(mTrackableName) ? name : mTrackableName; } }
        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

        internal override void OnCloned() { base.OnCloned(); handlers = new List<ITrackableEventHandler>(); CurrentStatus = Status.NOT_FOUND; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        /// The tracker's report of a new status: each registered handler hears of a change; one that
        /// throws is logged and the rest still hear of it.
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = CurrentStatus;
            if (previous == newStatus) return;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                if (handler is UnityEngine.Object && !(UnityEngine.Object)handler) continue;
                try { handler.OnTrackableStateChanged(previous, newStatus); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public interface ICloudRecoEventHandler
    {
        void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
    }

    /// Cloud recognition on its object: hands each target the cloud finds to the registered handlers.
    public class CloudRecoBehaviour : MonoBehaviour
    {
        List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();

        public void RegisterEventHandler(ICloudRecoEventHandler handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        /// The cloud's answer for a target in view; only heard while the TargetFinder is requesting.
        public void OnSearchResult(TargetFinder.TargetSearchResult result)
        {
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            if (tracker == null || !tracker.TargetFinder.IsRequesting) return;
            foreach (ICloudRecoEventHandler handler in handlers.ToArray())
            {
                try { handler.OnNewSearchResult(result); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        public virtual bool Start() { IsActive = true; return true; }
        public virtual void Stop() { IsActive = false; }
    }

    /// Holds the trackers Vuforia has made; GetTracker gives null for one not made yet.
    public class TrackerManager
    {
        static TrackerManager instance = new TrackerManager();
        public static TrackerManager Instance { get { return instance; } }
        readonly Dictionary<Type, Tracker> trackers = new Dictionary<Type, Tracker>();

        /// No trackers (a new run of the host).
        public static void Reset() { instance = new TrackerManager(); }

        public T GetTracker<T>() where T : Tracker
        {
            Tracker t;
            return trackers.TryGetValue(typeof(T), out t) ? (T)t : null;
        }

        public T InitTracker<T>() where T : Tracker, new()
        {
            T t = GetTracker<T>();
            if (t == null) trackers[typeof(T)] = t = new T();
            return t;
        }
    }

    public class ObjectTracker : Tracker
    {
        readonly TargetFinder finder = new TargetFinder();
        public TargetFinder TargetFinder { get { return finder; } }
    }

    /// Cloud recognition: while requesting it looks for targets; the targets it found are tracked
    /// until ClearTrackables.
    public class TargetFinder
    {
        /// A target found in the cloud database: its name and the metadata stored with it.
        public struct TargetSearchResult
        {
            public string TargetName;
            public string MetaData;
        }

        public bool IsRequesting { get; private set; }
        public readonly List<TrackableBehaviour> Trackables = new List<TrackableBehaviour>();

        public bool StartRecognition() { IsRequesting = true; return true; }
        public bool Stop() { bool was = IsRequesting; IsRequesting = false; return was; }

        /// Tracks a found target on that object (given a TrackableBehaviour with the target's name).
        public TrackableBehaviour EnableTracking(string targetName, GameObject go)
        {
            TrackableBehaviour t = go.GetComponent<TrackableBehaviour>() ?? go.AddComponent<TrackableBehaviour>();
            t.mTrackableName = targetName;
            if (!Trackables.Contains(t)) Trackables.Add(t);
            return t;
        }

        /// Forgets the found targets; with destroyGameObjects their objects go too.
        public void ClearTrackables(bool destroyGameObjects)
        {
            TrackableBehaviour[] found = Trackables.ToArray();
            Trackables.Clear();
            foreach (TrackableBehaviour t in found)
            {
                if (!t) continue;
                t.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
                if (destroyGameObjects) UnityEngine.Object.Destroy(t.gameObject);
            }
        }
    }
}

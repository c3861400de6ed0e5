// Stand-in for FingerGestures: FingerMotionDetector, which sends a FingerMotionEvent (phase Started, Updated,
// Ended) while a finger stays still on the screen, written from the calls in src/ (TouchMove.OnFingerStationary).
using System.Collections.Generic;
using UnityEngine;

public enum FingerMotionPhase { None, Started, Updated, Ended }

public class FingerMotionEvent
{
    public int FingerId { get; internal set; }
    public FingerMotionPhase Phase { get; internal set; }
    public Vector2 Position { get; internal set; }
    /// Seconds the finger has stayed still.
    public float ElapsedTime { get; internal set; }
    /// The object under the finger (null without a raycaster).
    public GameObject Selection { get; internal set; }
}

public class FingerMotionDetector : MonoBehaviour
{
    public string StationaryMessageName = "OnFingerStationary";
    /// Gets each message; null means this object. The object under the finger gets it too.
    public GameObject MessageTarget;
    /// Finds the object under the finger; null means the ScreenRaycaster on this object, if any.
    public ScreenRaycaster Raycaster;

    // finger id -> when it became still and where it is; rebuilt every frame
    Dictionary<int, KeyValuePair<float, Vector2>> still = new Dictionary<int, KeyValuePair<float, Vector2>>();

    void Update()
    {
        if (!Raycaster) Raycaster = GetComponent<ScreenRaycaster>();
        var next = new Dictionary<int, KeyValuePair<float, Vector2>>();
        var seen = new HashSet<int>();
        foreach (Touch t in Input.touches)
        {
            seen.Add(t.fingerId);
            KeyValuePair<float, Vector2> s;
            bool was = still.TryGetValue(t.fingerId, out s) && t.phase != TouchPhase.Began;
            float since = was ? s.Key : Time.time;
            if (t.phase == TouchPhase.Stationary)
            {
                next[t.fingerId] = new KeyValuePair<float, Vector2>(since, t.position);
                Send(t.fingerId, was ? FingerMotionPhase.Updated : FingerMotionPhase.Started, t.position, since);
            }
            else if (was) Send(t.fingerId, FingerMotionPhase.Ended, t.position, since);
        }
        foreach (KeyValuePair<int, KeyValuePair<float, Vector2>> f in still)
            if (!seen.Contains(f.Key)) Send(f.Key, FingerMotionPhase.Ended, f.Value.Value, f.Value.Key);
        still = next;
    }

    void Send(int finger, FingerMotionPhase phase, Vector2 position, float since)
    {
        GameObject selection = Raycaster && Raycaster.enabled ? Raycaster.Pick(position) : null;
        var e = new FingerMotionEvent { FingerId = finger, Phase = phase, Position = position, ElapsedTime = Time.time - since, Selection = selection };
        GameObject target = MessageTarget ? MessageTarget : gameObject;
        target.SendMessage(StationaryMessageName, e, SendMessageOptions.DontRequireReceiver);
        if (selection && selection != target) selection.SendMessage(StationaryMessageName, e, SendMessageOptions.DontRequireReceiver);
    }
}

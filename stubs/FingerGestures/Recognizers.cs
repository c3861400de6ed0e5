// Stand-in for FingerGestures: GestureRecognizer and the Tap, LongPress, Drag and Pinch recognizers,
// which read Input.touches each frame and send what they recognise as messages; written from the calls in src/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    /// Which objects under the fingers get the message besides EventMessageTarget.
    public enum SelectionType { CurrentSelection, StartSelection, All, None }

    public string EventMessageName;
    /// Gets each message; null means this object.
    public GameObject EventMessageTarget;
    public SelectionType SendMessageToSelection = SelectionType.CurrentSelection;
    /// Finds the selections; null means the ScreenRaycaster on this object, if any.
    public ScreenRaycaster Raycaster;
    public int RequiredFingerCount = 1;
    /// Recognise only while exactly RequiredFingerCount fingers are on the screen.
    public bool IsExclusive;
    public int MaxSimultaneousGestures = 1;

    // rebuilt every frame (never changed in place), so a copy made by Instantiate does not share them
    List<Gesture> gestures = new List<Gesture>();
    HashSet<int> spent = new HashSet<int>();    // fingers whose gesture is over, until they lift

    protected abstract Gesture Create(Touch[] fingers);
    /// One frame of a gesture under way; false when it is over (recognised or failed).
    protected abstract bool Track(Gesture g, Touch[] fingers, bool lifted, bool allowed);

    static bool IsDown(Touch t) { return t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled; }

    static Vector2 Center(Touch[] fingers)
    {
        Vector2 sum = Vector2.zero;
        foreach (Touch t in fingers) sum += t.position;
        return sum / fingers.Length;
    }

    protected static float Centimeters(Vector2 pixels) { return pixels.magnitude.Centimeters(); }

    void Update()
    {
        if (!Raycaster) Raycaster = GetComponent<ScreenRaycaster>();
        Touch[] touches = Input.touches;
        bool allowed = !IsExclusive || touches.Length == RequiredFingerCount;   // lifted fingers count in their last frame
        var next = new List<Gesture>();
        var used = new HashSet<int>(spent.Where(id => touches.Any(t => t.fingerId == id && t.phase != TouchPhase.Began)));
        foreach (Gesture g in gestures)
        {
            if (Step(g, touches, allowed)) next.Add(g);
            else used.UnionWith(g.fingerIds);
        }
        if (allowed)
        {
            List<Touch> free = touches.Where(t => IsDown(t) && !used.Contains(t.fingerId) && !next.Any(g => g.fingerIds.Contains(t.fingerId))).ToList();
            while (next.Count < MaxSimultaneousGestures && free.Count >= RequiredFingerCount)
            {
                Touch[] group = free.Take(RequiredFingerCount).ToArray();
                free.RemoveRange(0, RequiredFingerCount);
                Gesture g = Create(group);
                g.Recognizer = this;
                g.fingerIds = group.Select(t => t.fingerId).ToArray();
                g.StartTime = Time.time;
                g.StartPosition = g.Position = Center(group);
                g.StartSelection = g.Selection = Raycaster && Raycaster.enabled ? Raycaster.Pick(g.Position) : null;
                if (Step(g, touches, true)) next.Add(g);
                else used.UnionWith(g.fingerIds);
            }
            // fingers that land while the recognizer is busy start nothing later
            if (next.Count >= MaxSimultaneousGestures) used.UnionWith(free.Select(t => t.fingerId));
        }
        gestures = next;
        spent = used;
    }

    bool Step(Gesture g, Touch[] touches, bool allowed)
    {
        Touch[] own = touches.Where(t => g.fingerIds.Contains(t.fingerId)).ToArray();
        g.previousPosition = g.Position;
        if (own.Length > 0) g.Position = Center(own);
        bool lifted = own.Length < g.fingerIds.Length || own.Any(t => !IsDown(t));
        return Track(g, own, lifted, allowed);
    }

    /// Sends EventMessageName with the gesture to the target and to the selections asked for.
    protected void Send(Gesture g)
    {
        g.Selection = Raycaster && Raycaster.enabled ? Raycaster.Pick(g.Position) : null;
        GameObject target = EventMessageTarget ? EventMessageTarget : gameObject;
        var receivers = new List<GameObject> { target };
        if (SendMessageToSelection == SelectionType.StartSelection || SendMessageToSelection == SelectionType.All) receivers.Add(g.StartSelection);
        if (SendMessageToSelection == SelectionType.CurrentSelection || SendMessageToSelection == SelectionType.All) receivers.Add(g.Selection);
        foreach (GameObject r in receivers.Where(r => r).Distinct())
            r.SendMessage(EventMessageName, g, SendMessageOptions.DontRequireReceiver);
    }
}

/// A tap: the fingers touch and lift without moving more than MoveTolerance, within MaxDuration (0: any time).
public class TapRecognizer : GestureRecognizer
{
    public float MoveTolerance = 0.5f;  // cm
    public float MaxDuration = 0;       // s

    public TapRecognizer() { EventMessageName = "OnTap"; }

    protected override Gesture Create(Touch[] fingers) { return new TapGesture(); }

    protected override bool Track(Gesture g, Touch[] fingers, bool lifted, bool allowed)
    {
        if (!allowed || Centimeters(g.Position - g.StartPosition) > MoveTolerance) return false;
        if (MaxDuration > 0 && g.ElapsedTime > MaxDuration) return false;
        if (!lifted) return true;
        if (!fingers.Any(t => t.phase == TouchPhase.Canceled)) Send(g);
        return false;
    }
}

/// A long press: the fingers stay down, within MoveTolerance, for Duration seconds; sent once.
public class LongPressRecognizer : GestureRecognizer
{
    public float Duration = 1;          // s
    public float MoveTolerance = 0.5f;  // cm

    public LongPressRecognizer() { EventMessageName = "OnLongPress"; }

    protected override Gesture Create(Touch[] fingers) { return new LongPressGesture(); }

    protected override bool Track(Gesture g, Touch[] fingers, bool lifted, bool allowed)
    {
        if (!allowed || lifted || Centimeters(g.Position - g.StartPosition) > MoveTolerance) return false;
        if (g.ElapsedTime < Duration) return true;
        Send(g);
        return false;
    }
}

/// A drag: Started once the fingers have moved MoveTolerance, Updated as they move, Ended when one lifts.
public class DragRecognizer : GestureRecognizer
{
    public float MoveTolerance = 0.25f; // cm
    /// With several fingers: they must all move the same way.
    public bool ApplySameDirectionConstraint;

    public DragRecognizer() { EventMessageName = "OnDrag"; }

    protected override Gesture Create(Touch[] fingers) { return new DragGesture(); }

    bool SameDirection(Touch[] fingers)
    {
        if (!ApplySameDirectionConstraint) return true;
        Vector2[] moves = fingers.Select(t => t.deltaPosition).Where(d => d != Vector2.zero).ToArray();
        return moves.All(a => moves.All(b => Vector2.Dot(a, b) >= 0));
    }

    protected override bool Track(Gesture g, Touch[] fingers, bool lifted, bool allowed)
    {
        DragGesture d = (DragGesture)g;
        bool ok = allowed && !lifted && SameDirection(fingers);
        if (d.Phase == ContinuousGesturePhase.None)
        {
            if (!ok) return false;
            if (Centimeters(d.TotalMove) < MoveTolerance) return true;
            d.Phase = ContinuousGesturePhase.Started;
            d.DeltaMove = d.TotalMove;
            Send(d);
            return true;
        }
        if (!ok)
        {
            d.Phase = ContinuousGesturePhase.Ended;
            d.DeltaMove = Vector2.zero;
            Send(d);
            return false;
        }
        if (d.Position != d.previousPosition)
        {
            d.Phase = ContinuousGesturePhase.Updated;
            d.DeltaMove = d.Position - d.previousPosition;
            Send(d);
        }
        return true;
    }
}

/// A pinch: two fingers whose gap changes by MinDistance starts it, each change updates it, a lift ends it.
public class PinchRecognizer : GestureRecognizer
{
    public float MinDistance = 0.25f;   // cm

    public PinchRecognizer() { EventMessageName = "OnPinch"; RequiredFingerCount = 2; }

    static float Gap(Touch[] fingers) { return Vector2.Distance(fingers[0].position, fingers[1].position); }

    protected override Gesture Create(Touch[] fingers)
    {
        float gap = Gap(fingers);
        return new PinchGesture { startGap = gap, Gap = gap };
    }

    protected override bool Track(Gesture g, Touch[] fingers, bool lifted, bool allowed)
    {
        PinchGesture p = (PinchGesture)g;
        bool ok = allowed && !lifted && fingers.Length == 2;
        float gap = ok ? Gap(fingers) : p.Gap;
        if (p.Phase == ContinuousGesturePhase.None)
        {
            if (!ok) return false;
            if (Mathf.Abs(gap - p.startGap).Centimeters() < MinDistance) return true;
            p.Phase = ContinuousGesturePhase.Started;
        }
        else if (!ok) p.Phase = ContinuousGesturePhase.Ended;
        else if (gap != p.Gap) p.Phase = ContinuousGesturePhase.Updated;
        else return true;
        p.Delta = p.Phase == ContinuousGesturePhase.Started ? gap - p.startGap : gap - p.Gap;
        p.Gap = gap;
        Send(p);
        return ok;
    }
}

// Stand-in for FingerGestures: the gestures a recognizer sends (TapGesture, LongPressGesture,
// DragGesture, PinchGesture), ScreenRaycaster and the Centimeters() extension, written from the calls in src/.
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public abstract class Gesture
{
    internal int[] fingerIds;
    internal Vector2 previousPosition;

    public GestureRecognizer Recognizer { get; internal set; }
    /// Screen point (the centre of the fingers) where the gesture began, and where it is now.
    public Vector2 StartPosition { get; internal set; }
    public Vector2 Position { get; internal set; }
    /// The objects the recognizer's raycaster found under StartPosition and Position (null without one).
    public GameObject StartSelection { get; internal set; }
    public GameObject Selection { get; internal set; }
    public float StartTime { get; internal set; }
    public float ElapsedTime { get { return Time.time - StartTime; } }
    public int FingerCount { get { return fingerIds.Length; } }
}

public class TapGesture : Gesture { }

public class LongPressGesture : Gesture { }

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
    /// Pixels moved since the last message, and since the start.
    public Vector2 DeltaMove { get; internal set; }
    public Vector2 TotalMove { get { return Position - StartPosition; } }
}

public class PinchGesture : ContinuousGesture
{
    internal float startGap;
    /// Pixels between the two fingers, and its change since the last message.
    public float Gap { get; internal set; }
    public float Delta { get; internal set; }
}

/// Finds the object under a screen point: a ray from each camera (Camera.main when none is set) into the physics.
public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;

    public GameObject Pick(Vector2 screenPosition)
    {
        Camera[] cameras = Cameras != null && Cameras.Length > 0 ? Cameras : new[] { Camera.main };
        foreach (Camera cam in cameras)
        {
            RaycastHit hit;
            if (cam && cam.enabled && Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit))
                return hit.collider.gameObject;
        }
        return null;
    }
}

public static class FingerGestures
{
    /// Screen pixels to centimetres at the screen's dpi.
    public static float Centimeters(this float pixels)
    {
        return pixels / (Screen.dpi > 0 ? Screen.dpi : 160) * 2.54f;
    }
}

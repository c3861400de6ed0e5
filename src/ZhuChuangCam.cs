using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Orbits this transform around the object named "ZhuChuangObj". Gestures change only the Ideal*
/// values, and Apply() copies them into the live state.
/// </summary>
[RequireComponent(typeof(GestureRecognizer))]
public class ZhuChuangCam : MonoBehaviour
{
    public enum PanMode
    {
        Disabled,
        OneFinger,
        TwoFingers,
    };

    private Transform target;

    float initialDistance = 3f;
    float minDistance = 1f, maxDistance = 6f;

    float yawSensitivity = 45f, pitchSensitivity = 45f;
    bool clampPitchAngle = true;
    float minPitch = -85f, maxPitch = -3f;

    float yaw, pitch;                       // used internally to track the current state of the camera (has to be applied separately in Update())
    float distance = 10f;                   // used internally to track the current state of the camera (has to be applied separately in Update())
    float idealDistance, idealYaw, idealPitch;
    Vector3 idealPanOffset = Vector3.zero;  // used to track the ideal panning offset (has to be applied separately in Update())
    Vector3 panOffset = Vector3.zero;       // used internally to track the current state of the camera (has to be applied separately in Update())

    PinchRecognizer pinchRecognizer;

    /// <summary>
    /// Recognizers are matched by the message name they send. An existing recognizer that sends a
    /// different name is not found, so another one is added.
    /// </summary>
    static System.Predicate<GestureRecognizer> findDragRecognizerPredicate = (GestureRecognizer r) => r.EventMessageName == "OnDrag";
    static System.Predicate<GestureRecognizer> findTwoFingerDragRecognizerPredicate = (GestureRecognizer r) => r.EventMessageName == "OnTwoFingerDrag";
    static System.Predicate<GestureRecognizer> findPinchRecognizerPredicate = (GestureRecognizer r) => r.EventMessageName == "OnPinch";


    public float Distance { get { return distance; } }
    /// <summary>
    /// Clamped to [1, 6], so the initial distance of 3 passes through unchanged.
    /// </summary>
    public float IdealDistance { get { return idealDistance; } set { idealDistance = Mathf.Clamp(value, minDistance, maxDistance); } }
    public float Yaw { get { return yaw; } }
    public float IdealYaw { get { return idealYaw; } set { idealYaw = value; } }
    public float Pitch { get { return pitch; } }
    /// <summary>
    /// Pitch is clamped to -85 to -3. A starting x angle of 0 becomes -3.
    /// </summary>
    public float IdealPitch { get { return idealPitch; } set { idealPitch = clampPitchAngle ? ClampAngle(value, minPitch, maxPitch) : value; } }
    public Vector3 IdealPanOffset { get { return idealPanOffset; } set { idealPanOffset = value; } }
    public Vector3 PanOffset { get { return panOffset; } }

    private void InstallGestureRecognizers()
    {
        List<GestureRecognizer> recognizers = new List<GestureRecognizer>(GetComponents<GestureRecognizer>());

        DragRecognizer drag1Finger = recognizers.Find(findDragRecognizerPredicate) as DragRecognizer;
        DragRecognizer drag2Fingers = recognizers.Find(findTwoFingerDragRecognizerPredicate) as DragRecognizer;
        PinchRecognizer pinch = recognizers.Find(findPinchRecognizerPredicate) as PinchRecognizer;

        if (OnlyRotateWhenDragStartsOnObject)
        {
            // Make sure a ScreenRaycaster component is attached since it's necessary to raycast the screen and determine *where* the finger is
            ScreenRaycaster raycaster = gameObject.GetComponent<ScreenRaycaster>();
            if (!raycaster)
                raycaster = gameObject.AddComponent<ScreenRaycaster>();
        }

        // Only missing recognizers are created. A recognizer that is found keeps its own settings.
        if (!drag1Finger)
        {
            drag1Finger = gameObject.AddComponent<DragRecognizer>();
            drag1Finger.RequiredFingerCount = 1;
            drag1Finger.IsExclusive = true;
            drag1Finger.MaxSimultaneousGestures = 1;
            drag1Finger.SendMessageToSelection = DragRecognizer.SelectionType.All;
        }

        if (!pinch)
            pinch = gameObject.AddComponent<PinchRecognizer>();

        if (!drag2Fingers)
        {
            drag2Fingers = gameObject.AddComponent<DragRecognizer>();
            drag2Fingers.RequiredFingerCount = 2;
            drag2Fingers.IsExclusive = true;
            drag2Fingers.MaxSimultaneousGestures = 1;
            drag2Fingers.ApplySameDirectionConstraint = true;
            // The renamed message keeps two-finger drags out of OnDrag, which handles one-finger
            // rotation.
            drag2Fingers.EventMessageName = "OnTwoFingerDrag";
        }
    }

    private Camera zhuChuangCam;

    void Start()
    {
        // Both lookups are by scene name. A missing object makes Start throw.
        zhuChuangCam = GameObject.Find("CamFather").GetComponentInChildren<Camera>();
        target = GameObject.Find("ZhuChuangObj").transform;
        InstallGestureRecognizers();

        Vector3 angles = transform.eulerAngles;
        // Ideal and live values are seeded together so the first Apply() does not jump. eulerAngles
        // gives x in 0..360, so a slight upward tilt of 350 is taken as -10.
        distance = IdealDistance = initialDistance;
        yaw = IdealYaw = angles.y;
        pitch = IdealPitch = angles.x > 180 ? angles.x - 360 : angles.x;

        // Keeps physics from rotating the body against the rotation set in Apply().
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;

        Apply();
    }
    float nextDragTime;

    void OnDrag(DragGesture gesture)
    {
        if (OnlyRotateWhenDragStartsOnObject)
        {
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                // Make sure a ScreenRaycaster component is attached since it's necessary to raycast the screen and determine *where* the finger is
                if (!gesture.Recognizer.Raycaster)
                {
                    // Without a raycaster the drag's start point cannot be tested. The restriction
                    // is dropped and this frame is ignored; later drags rotate freely.
                    OnlyRotateWhenDragStartsOnObject = false;
                    return;
                }

                // Make sure the 'target' has a Collider
                if (target && !target.GetComponent<Collider>())
                {
                    OnlyRotateWhenDragStartsOnObject = false;
                    return;
                }
            }

            if (!target || gesture.StartSelection != target.gameObject)
                return;
        }

        if (Time.time < nextDragTime)
            return;

        if (target)
        {
            // Movement is measured in centimetres so the speed does not depend on screen density.
            // 1 cm horizontal adds 45 degrees of yaw.
            IdealYaw += gesture.DeltaMove.x.Centimeters() * yawSensitivity;
            IdealPitch += gesture.DeltaMove.y.Centimeters() * pitchSensitivity;
        }
    }


    /// <summary>
    /// Copies ideal to live state at once, with no easing.
    /// </summary>
    void Apply()
    {
        distance = IdealDistance;
        yaw = IdealYaw;
        pitch = IdealPitch;
        panOffset = idealPanOffset;

        // Apply Tilt and Pan
        transform.rotation = Quaternion.Euler(pitch, yaw, 0);

        Vector3 v3 = target.position + panOffset;
        transform.position = v3 - distance * transform.forward;
    }

    private bool OnlyRotateWhenDragStartsOnObject = false;

    private int lastTouchCount = 0;
    void Update()
    {
        // lastTouchCount records only counts other than 1. A single finger that follows no touch
        // triggers Apply() every frame. A finger left over from a pinch does not, until all
        // fingers lift.
        if (Input.touchCount != 1 && lastTouchCount != Input.touchCount)
        {
            lastTouchCount = Input.touchCount;
        }
        if (Input.touchCount == 1 && lastTouchCount == 0)
            Apply();
    }

    /// <summary>
    /// Wraps only one turn before clamping. For example, -370 becomes -10.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    public void ResetPanning() { IdealPanOffset = Vector3.zero; }
}

/*
 * In every frame where targetGo is set, one moving finger spins the target about the world up
 * axis, and two fingers scale it by the change in their distance. In the first frame it sees a new
 * targetGo, it records that object's local position, rotation and scale. ResetPosition eases the
 * target back to that pose, and it only runs when started as a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 触摸控制: 单指左右滑动旋转targetGo, 双指缩放它; ResetPosition把它放回初始状态
/// </summary>
public class TouchController : MonoBehaviour
{
    public static TouchController Instance
    {
        get;
        protected set;
    }

    public GameObject targetGo;
    public float rotateSpeed = 0.3f;  //每像素旋转的角度
    public float zoomSpeed = 0.005f;  //双指间距每像素的缩放比例
    public float resetTime = 0.3f;    //复位用时(秒)

    //targetGo的初始状态
    GameObject posedGo;
    Vector3 startPosition;
    Quaternion startRotation;
    Vector3 startScale;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!RecordStartPose())
            return;
        Transform t = targetGo.transform;
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // Example: a 10-pixel swipe to the right with rotateSpeed 0.3 turns the target by -3
            // degrees.
            t.Rotate(Vector3.up, -Input.GetTouch(0).deltaPosition.x * rotateSpeed, Space.World);
        }
        else if (Input.touchCount == 2)
        {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            float last = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
            float cur = Vector2.Distance(a.position, b.position);
            // Example: fingers that move from 200 to 240 pixels apart with zoomSpeed 0.005 give a
            // factor of 1.2. The factor never drops below 0.1 in one frame, so the scale never
            // flips sign or reaches zero.
            t.localScale = t.localScale * Mathf.Max(0.1f, 1 + (cur - last) * zoomSpeed);
        }
    }

    //换了targetGo时记下它的初始状态; 没有targetGo时返回false
    bool RecordStartPose()
    {
        if (targetGo == null)
            return false;
        // Assigning a new target records its pose at that moment, including any changes made to it
        // before this method first sees it.
        if (posedGo != targetGo)
        {
            posedGo = targetGo;
            startPosition = targetGo.transform.localPosition;
            startRotation = targetGo.transform.localRotation;
            startScale = targetGo.transform.localScale;
        }
        return true;
    }

    /// <summary>
    /// 在resetTime内把targetGo移回初始位置、朝向和大小
    /// </summary>
    public IEnumerator ResetPosition()
    {
        if (!RecordStartPose())
            yield break;
        Transform t = targetGo.transform;
        Vector3 position = t.localPosition;
        Quaternion rotation = t.localRotation;
        Vector3 scale = t.localScale;
        // The lerp factor rises from 0 towards 1 with elapsed time. If resetTime is 0 or less, the
        // loop is skipped and the pose snaps back at once.
        for (float time = 0; time < resetTime; time += Time.deltaTime)
        {
            float k = time / resetTime;
            t.localPosition = Vector3.Lerp(position, startPosition, k);
            t.localRotation = Quaternion.Lerp(rotation, startRotation, k);
            t.localScale = Vector3.Lerp(scale, startScale, k);
            yield return null;
        }
        // The pose is set exactly here because the factor in the last loop step is always below 1.
        t.localPosition = startPosition;
        t.localRotation = startRotation;
        t.localScale = startScale;
    }
}

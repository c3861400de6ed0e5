/*
 * Lets one finger drag the object across a plane facing LongXiaCam, at the depth the object had
 * when the finger came down.
 */
using UnityEngine;

/// <summary>
/// 可拖动的盘子: 加上此组件后, 单指按住盘子可在屏幕平面内拖动它
/// </summary>
public class DragablePan : MonoBehaviour
{
    Camera longXiaCam;
    bool isDrag = false;
    Vector3 screenSpace;
    Vector3 offset;

    void Start()
    {
        longXiaCam = GameObject.Find("LongXiaCam").GetComponent<Camera>();
    }

    void Update()
    {
        // Any finger count but one ends a drag, and only a new Began starts another.
        if (Input.touchCount != 1)
        {
            isDrag = false;
            return;
        }
        Touch touch = Input.GetTouch(0);
        // 按下时记下盘子的屏幕深度和按点的偏移, 拖动时盘子不跳
        if (touch.phase == TouchPhase.Began)
        {
            RaycastHit hit;
            // A drag starts only when the ray hits this object or a child; depth and grab offset
            // are stored either way.
            isDrag = Physics.Raycast(longXiaCam.ScreenPointToRay(touch.position), out hit) && hit.transform.IsChildOf(transform);
            screenSpace = longXiaCam.WorldToScreenPoint(transform.position);
            offset = transform.position - longXiaCam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, screenSpace.z));
        }
        else if (isDrag)
        {
            transform.position = longXiaCam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, screenSpace.z)) + offset;
        }
    }
}

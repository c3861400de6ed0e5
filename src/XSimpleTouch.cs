/*
 * Lets one finger drag or spin this object and two fingers scale it, using the camera chosen for
 * the Scan or FindCymeNix2 scene. When a single touch begins, a raycast sets flag: 1 for the
 * collider named "Player", 2 for any other collider, 0 for empty space. The flag stays until the
 * next touch begins. While one finger stays down, flag 1 moves the object under the finger, flag 0
 * turns it about its own up axis and flag 2 does nothing. Two fingers grow or shrink the scale in
 * fixed steps within 0.5 to 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 简易拖拽缩放
/// </summary>
public class XSimpleTouch : MonoBehaviour
{
    Camera mainCamera;
    /// <summary>
    /// Scale change per frame while pinching, however far the fingers move.
    /// </summary>
    float zoomSpeed = 0.05f;
    /// <summary>
    /// Degrees turned per frame while a swipe that began on empty space moves sideways.
    /// </summary>
    float rotSpeed = 9f;

    Vector3 last = new Vector3();
    Vector3 cur = new Vector3();

    Vector3 screenSpace = new Vector3();
    Vector3 offset = new Vector3();
    int flag;

    float lastDistance;
    float curDistance;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Scan")
        {
            mainCamera = TargetManager.Instance.recCamera.GetComponent<Camera>();
        }
        else if(SceneManager.GetActiveScene().name == "FindCymeNix2")
        {
            mainCamera = Camera.main;
        }
    }

    void Update()
    {
      
        //单指拖拽或旋转
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.collider.gameObject.name == "Player")
                    {
                        flag = 1;
                        // The object's screen depth and its offset from the touch point are saved,
                        // so the drag keeps the object at the same camera distance with the finger
                        // on the same spot of it.
                        screenSpace = mainCamera.WorldToScreenPoint(transform.position);
                        offset = transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenSpace.z));

                    }
                    else
                    {
                        flag = 2;
                    }
                }
                else
                {
                    flag = 0;
                }

            }
        }
        if (Input.touchCount == 1)
        {
            if (flag == 1)
            {
                // For example, an object 0.2 units to the right of the touch point stays 0.2 units
                // to its right as the finger moves.
                Vector3 curScreenSpace = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenSpace.z);
                Vector3 curPosition = mainCamera.ScreenToWorldPoint(curScreenSpace) + offset;
                transform.position = curPosition;
            }
            else if (flag == 0)
            {
                // Only the sign of the sideways change counts: moving right turns the object -9
                // degrees, moving left +9, and no movement none; last holds the position seen on
                // the previous pass here.
                cur = Input.GetTouch(0).position;
                if (cur.x - last.x > 0)
                {
                    transform.Rotate(transform.up, -rotSpeed, Space.World);
                }
                else if (cur.x - last.x < 0)
                {
                    transform.Rotate(transform.up, rotSpeed, Space.World);
                }
                last = cur;
            }
        }
        //双指控制缩放
        if (Input.touchCount == 2)
        {
            // A new pinch starts from the current distance, so its first frame does not zoom.
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                lastDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            }
            // Only x is checked; a scale outside the range is snapped back with no zoom on that
            // frame, so 5.02 becomes 5 and the next frame may zoom again.
            if (transform.localScale.x < 0.5)
            {
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            else if (transform.localScale.x > 5)
            {
                transform.localScale = new Vector3(5f, 5f, 5f);
            }
            else
            {
                curDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                // For example, at scale 1 fingers going from 200 to 210 pixels apart give 1.05
                // that frame.
                if (curDistance > lastDistance)
                {
                    transform.localScale += new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
                }
                else if (curDistance < lastDistance)
                {
                    transform.localScale -= new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
                }
                lastDistance = curDistance;
            }
        }
    }
}

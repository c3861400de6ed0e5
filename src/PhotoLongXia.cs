/*
 * Moves one lobster by touch as seen through LongXiaCam. When a single touch begins, a raycast
 * decides the mode. Hitting an object with this GameObject's name starts a drag that keeps the
 * grab offset at the object's screen depth. Hitting another collider blocks single-touch input.
 * Hitting nothing lets vertical swipes spin the lobster about its up axis. With two touches, each
 * frame where the pinch widens or narrows changes the scale by 0.015, kept within 0.5 to 1.5.
 * PhotoLobSelectCtrl enables this component only on the chosen lobster.
 */
using UnityEngine;

public class PhotoLongXia : MonoBehaviour
{
    private Camera longXiaCam;
    float zoomSpeed = 0.015f;
    float rotSpeed = 3;
    float lastDistance, curDistance;
    int flag = 0;//0 代表未选中 1 表示选中 2 表示选中不是此物体
    /// <summary>
    /// The previous swipe position. It is not reset when a touch begins, so the first Moved frame
    /// compares against where the last swipe ended.
    /// </summary>
    Vector3 last = new Vector3();
    Vector3 cur = new Vector3();

    Vector3 screenSpace = new Vector3();
    Vector3 offset = new Vector3();
    void Start()
    {
        longXiaCam = GameObject.Find("LongXiaCam").GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = longXiaCam.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                //检测长虾 
                if (Physics.Raycast(ray, out hit, 200f))
                {
                    if (hit.collider.gameObject.name == this.gameObject.name)
                    {
                        flag = 1;
                        // The z value keeps the lobster's depth from the camera. The drag
                        // therefore stays in a plane facing the screen, and the offset stops the
                        // lobster from jumping to the finger.
                        screenSpace = longXiaCam.WorldToScreenPoint(transform.position);
                        offset = transform.position - longXiaCam.ScreenToWorldPoint(
            new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenSpace.z));  //记录一下当前屏幕空间
                    }
                    else
                    {
                        flag = 2;//touch到的为另一只长虾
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
                Vector3 curScreenSpace = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenSpace.z);  //当前手指的位置

                Vector3 curPosition = longXiaCam.ScreenToWorldPoint(curScreenSpace) + offset;  //将其转化成对应的世界三维坐标
                transform.position = curPosition;  //赋值给该物体【也就是实现了跟随（y轴的值需相对于之前的y轴有过大小变化时）】
            }
            else if (flag == 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    cur = Input.GetTouch(0).position;
                    // Only the sign of the vertical change matters. Each moved frame turns the
                    // lobster by a fixed 3 degrees, however far the finger went.
                    if (cur.y - last.y > 0)  //h滑向左 z滑向右
                    {
                        transform.Rotate(transform.up, rotSpeed, Space.World);
                    }
                    else if (cur.y - last.y < 0)
                    {
                        transform.Rotate(transform.up, -rotSpeed, Space.World);
                    }
                    last = cur;

                }
            }
        }

        if (Input.touchCount == 2)
        {
            // A new pinch starts from the current distance, so its first frame does not zoom.
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                lastDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            }
            // The clamp checks only the x scale and writes a uniform scale. For example, 1.51
            // snaps to 1.5. On a clamping frame, distances are not compared and lastDistance is
            // not updated.
            if (transform.localScale.x < 0.5f)
            {
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            else if (transform.localScale.x > 1.5f)
            {
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else
            {
                curDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                // Each frame adds or subtracts a fixed 0.015. A pinch going from 100 to 120 pixels
                // in one frame changes the scale by 0.015, the same as going from 100 to 101.
                if (curDistance > lastDistance)
                {
                    transform.localScale = transform.localScale + new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
                }
                if (curDistance < lastDistance)
                {
                    transform.localScale = transform.localScale - new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
                }
                lastDistance = curDistance;
            }
        }

    }
}

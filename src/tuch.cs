/*
 * Spins rotTarget about the vertical axis with eased momentum and scales it uniformly within
 * minSize and maxSize. Input comes from mouse drag and scroll wheel, or from one- and two-finger
 * touch, depending on controlType. Each frame Update works out a speed and a target size, rotates
 * by currentSpeed times rotSpeedScalar, and eases the scale toward tempsize at wheelSpeed. A
 * coroutine started in Start drags this object with the cursor while the button is held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tuch : MonoBehaviour
{
    
    /// <summary>
    /// In Mouse X units per second; it keeps spinning the target after release until it decays.
    /// </summary>
    float currentSpeed;  //  回弹力速度
    private bool labal = false;
    public float minSize = 0.5f;
    public float maxSize = 2.0f;
    public float wheelSpeed = 15.0f;
    public float scaleSpeed = 50.0f;

    public ControlType controlType; //输入方案
    public Transform rotTarget;     //旋转目标
    public float rotSpeedScalar;
    /// <summary>
    /// Reset to the current scale each frame, so input adds to the scale the target has now.
    /// </summary>
    private Vector3 tempsize;       //目标大小

    public bool roXKG;//区分是否控制物体旋转

    public GameObject changeTex;
    public Material changeMaterial;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(OnMouseDown());
    }

    // Update is called once per frame
    void Update()
    {     
        if (controlType == ControlType.mouseControl)//PC处理
        {
            if (Input.GetMouseButton(0))
            {
                // Dividing Mouse X by the unscaled deltaTime turns the per-frame delta into a rate,
                // also while time is paused. Lerp at 0.5 × deltaTime eases toward that rate, so the
                // spin builds gradually.
                currentSpeed = Mathf.Lerp(currentSpeed, Input.GetAxis("Mouse X") / Time.unscaledDeltaTime, 0.5f * Time.deltaTime);
            }
            else
            {
                // The 0.3 factor cuts speed to about 30 % per frame, for example 100 to about 30
                // to about 9, so the spin stops within a few frames.
                currentSpeed = Mathf.Lerp(currentSpeed * 0.3f, 0, 0.1f * Time.deltaTime);
            }

            //鼠标滚轮
            tempsize = rotTarget.localScale;
            // Every axis gets the scroll value; at scale 1 a step of 0.1 gives 1.1, then the clamp
            // keeps it within 0.5 to 2.
            tempsize += Vector3.one * Input.GetAxis("Mouse ScrollWheel");
            tempsize = new Vector3(Mathf.Clamp(tempsize.x, minSize, maxSize), Mathf.Clamp(tempsize.y, minSize, maxSize), Mathf.Clamp(tempsize.z, minSize, maxSize));
        }
        else if (controlType == ControlType.touchControl)//移动设备
        {
            tempsize = rotTarget.localScale;

            //单指旋转
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, Input.GetAxis("Mouse X") / Time.unscaledDeltaTime, 0.5f * Time.deltaTime);
            }
            else
            {
                // The decay factor here is 0.01 times deltaTime, but the 0.3 multiplier still does
                // most of the slowing.
                currentSpeed = Mathf.Lerp(currentSpeed * 0.3f, 0, 0.01f * Time.deltaTime);
            }

            //多指处理
            if (Input.touchCount > 1)
            {
                Vector2 tempTPos1 = new Vector2(),
                       tempTPos2 = new Vector2(),
                       tempTDPos1 = new Vector2(),
                       tempTDPos2 = new Vector2();

                // Only the first two touches are read, and an Ended touch stops the loop. The size
                // change is computed when i is 1, using touch 0's values stored when i was 0; if
                // touch 0 did not move this frame, those stay zero.
                for (int i = 0; i < 2; i++)
                {
                    Touch tc = Input.touches[i];

                    //松开
                    if (tc.phase == TouchPhase.Ended)
                    {
                        break;
                    }

                    //移动
                    if (tc.phase == TouchPhase.Moved)
                    {
                        float tempSpeed = 0;

                        if (i == 0)
                        {
                            tempTPos1 = tc.position;
                            tempTDPos1 = tc.deltaPosition;
                        }
                        else
                        {
                            tempTPos2 = tc.position;
                            tempTDPos2 = tc.deltaPosition;
                            
                            // Takes the x delta of the touch further right and the y delta of the
                            // higher one, so spreading fingers grows the target. At scaleSpeed 50,
                            // deltas of +25 px in x and +25 px in y give +1.0.
                            if (tempTPos1.x > tempTPos2.x)
                            {
                                tempSpeed = tempTDPos1.x / scaleSpeed;
                            }
                            else
                            {
                                tempSpeed = tempTDPos2.x / scaleSpeed;
                            }

                            if (tempTPos1.y > tempTPos2.y)
                            {
                                tempSpeed += tempTDPos1.y / scaleSpeed;
                            }
                            else
                            {
                                tempSpeed += tempTDPos2.y / scaleSpeed;
                            }

                            tempsize += Vector3.one * tempSpeed;
                            tempsize = new Vector3(Mathf.Clamp(tempsize.x, minSize, maxSize), Mathf.Clamp(tempsize.y, minSize, maxSize), Mathf.Clamp(tempsize.z, minSize, maxSize));
                        }
                    }
                }
            }
        }

        //调用刚体旋转
        rotTarget.Rotate(Vector3.down, Time.deltaTime * currentSpeed * rotSpeedScalar);
        //大小变化
        rotTarget.localScale = Vector3.Lerp(rotTarget.localScale, tempsize, Time.deltaTime * wheelSpeed);
    }

    IEnumerator OnMouseDown()
    {
        Vector3 screenSpace = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(transform.position);
        // The offset keeps the grab point while dragging, the same way as in followTex.
        Vector3 offset = transform.position - GameObject.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));

        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = curPosition;
            yield return new WaitForFixedUpdate();
        }
    }
}

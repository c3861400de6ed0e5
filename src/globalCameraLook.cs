/*
 * Orbit camera that acts only while the first touch moves. It turns mouse-axis input into yaw and
 * pitch angles and reads a two-finger pinch into a zoom distance. It then places the camera on a
 * rotated offset from Target, optionally easing toward the new rotation and position.
 */
using UnityEngine;

[RequireComponent(typeof(GestureRecognizer))]
public class globalCameraLook : MonoBehaviour
{
   

    public Transform Target;
    public float Distance = 5;
    float MinLimitY = -15;
    float MaxLimitY = 30;
    float SpeedX = 240;
    float SpeedY = 120;
    float MaxDistance =5;
    /// <summary>
    /// Left at 0, so the closest zoom leaves only the 1.5 height offset above the target.
    /// </summary>
    float MinDistance;
    float ZoomSpeed = 2;
    //缓动变量
    public bool isNeedDamping = true;
    public float Damping = 10;
    float mX;
    float mY;
    Quaternion mRotation;
    /// <summary>
    /// Resets the angles and distance, but the camera itself only moves on the next frame with a
    /// moving touch.
    /// </summary>
    public void Init()
    {
        mX = 0;
        mY = 0;
        Distance = 5;
        }
    void Update() {
        mouseConten();
    }
    private void mouseConten()
    {
        // Nothing happens, not even damping, unless the first touch moved this frame.
        if (Target!=null && Input.touchCount != 0)
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Each unit of axis input turns 4.8 degrees horizontally and 2.4 vertically; yaw
                // stays within -60..60 and pitch within -15..30.
                mX += Input.GetAxis("Mouse X") * SpeedX * 0.02f;
                mY -= Input.GetAxis("Mouse Y") * SpeedY * 0.02f;
                mX = ClampAngle(mX, -60, 60);
                mY = ClampAngle(mY, MinLimitY, MaxLimitY);
                mRotation = Quaternion.Euler(mY, mX, 0);
                // The lerp factor is deltaTime*10, so at 60 fps the camera covers about a sixth of
                // the remaining gap each frame.
                if (isNeedDamping)
                    transform.rotation = Quaternion.Lerp(transform.rotation, mRotation, Time.deltaTime * Damping);
                else
                    transform.rotation = mRotation;
                //捏合拉近拉远
                if (Input.touchCount > 1)
                {
                    Vector2 oldPos1 = new Vector2();
                    Vector2 oldPos2 = new Vector2();
                    Vector2 speed1 = new Vector2();
                    Vector2 speed2 = new Vector2();
                    for (int i = 0; i < 2; ++i)
                    {
                        Touch _touch = Input.touches[i];
                        if (_touch.phase == TouchPhase.Canceled)
                        {
                            break;
                        }
                        if (_touch.phase == TouchPhase.Moved)
                        {
                            float Speed = 0;
                            if (i == 0)
                            {
                                oldPos1 = _touch.position;
                                speed1 = _touch.deltaPosition;
                            }
                            else
                            {
                                oldPos2 = _touch.position;
                                speed2 = _touch.deltaPosition;
                                // The rightmost touch's x delta plus the topmost touch's y delta,
                                // each divided by 50, gives the zoom step. If the first touch did
                                // not move, oldPos1 stays at zero, so the second touch wins both
                                // tests.
                                if (oldPos1.x > oldPos2.x)
                                {
                                    Speed = (speed1.x / 50);
                                }
                                else
                                {
                                    Speed = (speed2.x / 50);
                                }
                                if (oldPos1.y > oldPos2.y)
                                {
                                    Speed += speed1.y / 50;
                                }
                                else
                                {
                                    Speed += speed2.y / 50;
                                }
                                // Example: 50 px right and 25 px up give Speed 1.5, which cuts
                                // Distance by 3 before it is clamped to 0..5.
                                Distance -= Speed * ZoomSpeed;
                                Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);
                            }
                        }
                    }
                }

                // Places the camera Distance behind and 1.5 above the target in the rotated frame.
                Vector3 targetPos = mRotation * new Vector3(0.0f, 1.5f, -Distance) + Target.position;

                if (isNeedDamping)
                    transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * Damping);
                else
                    transform.position = targetPos;
            }
    }
    private float ClampAngle(float angle, float min, float max)
    {
        // Wraps once by 360 and then clamps: -400 becomes -40, then the lower limit, such as -15
        // for pitch.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}

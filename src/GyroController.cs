/*
 * Turns the gyroscope on at Start and then, in every frame while it stays enabled, sets the
 * camera's local rotation from the device attitude, so the camera follows the phone.
 */
using UnityEngine;

/// <summary>
/// 陀螺仪控制: 挂在摄像机上, 摄像机随手机的陀螺仪转动
/// </summary>
public class GyroController : MonoBehaviour
{
    public static GyroController Instance
    {
        get;
        protected set;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AttachGyro();
    }

    void Update()
    {
        // If other code turns the gyro off, the camera freezes where it is, and AttachGyro makes
        // it follow again.
        if (Input.gyro.enabled)
        {
            FollowGyro();
        }
    }

    /// <summary>
    /// 打开陀螺仪, 摄像机马上回到手机的朝向并继续跟随
    /// </summary>
    public void AttachGyro()
    {
        Input.gyro.enabled = true;
        FollowGyro();
    }

    void FollowGyro()
    {
        // 陀螺仪是右手坐标系, 换成Unity的左手坐标系, 再转90度让摄像机朝向手机背面
        Quaternion q = Input.gyro.attitude;
        transform.localRotation = Quaternion.Euler(90, 0, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);
    }
}

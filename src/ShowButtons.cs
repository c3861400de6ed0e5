/*
 * Shows a device camera feed on the child object named Plane and lets the user switch between the
 * rear and front cameras. Start records the plane's rear pose and derives a flipped front pose,
 * then a coroutine waits for camera permission, builds one WebCamTexture per facing and plays the
 * rear one. camTexture is the feed in use: ChangeCamera stops it, swaps to the other texture and
 * plane pose, and plays that. Update pushes camTexture into the plane's material every frame, so a
 * swap shows with no further step, and OnDestroy stops the feed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 初始化相机以及材质相关操作
/// </summary>
public class ShowButtons : MonoBehaviour
{
    /// <summary>
    /// Public and replaced at runtime; CallCamera stops any texture it already holds before taking
    /// the rear feed.
    /// </summary>
    public WebCamTexture camTexture;
    private WebCamTexture frontWebcamTexture;//前置摄像头
    private WebCamTexture rearWebcamTexture;//后置摄像头
    private string frontCamName;
    private string rearCamName;
    // 记录当前使用的摄像头
    private bool isFrontActive = false;

    //修改摄像头显示的材质
    public Material p;
    /// <summary>
    /// 相机显示
    /// </summary>
    GameObject planeGo;
    Vector3 planeRearLocalEulerAngles;
    Vector3 planeFrontLocalEulerAngles;
    Vector3 planeRearLocalScale;
    Vector3 planeFrontLocalScale;
    private Vector3 initPlaneLocalScale;

    public static ShowButtons Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        planeGo = transform.Find("Plane").gameObject;
        p = transform.Find("Plane").GetComponent<Renderer>().material;

        initPlaneLocalScale = planeGo.transform.localScale;

        planeRearLocalEulerAngles = planeGo.transform.localEulerAngles;
        // The front pose turns the plane 180 degrees on x and negates its z scale; for example,
        // rear angles (90, 0, 0) give front angles (-90, 0, 0).
        planeFrontLocalEulerAngles = new Vector3(planeRearLocalEulerAngles.x - 180, planeRearLocalEulerAngles.y, planeRearLocalEulerAngles.z);

        planeRearLocalScale = planeGo.transform.localScale;
        planeFrontLocalScale = new Vector3(planeGo.transform.localScale.x, planeGo.transform.localScale.y, -planeGo.transform.localScale.z);

        StartCoroutine(CallCamera());
    }

    /// <summary>
    /// 获得摄像头数据
    /// </summary>
    /// <returns></returns>
    IEnumerator CallCamera()
    {
        // Waits for the answer to the camera permission request; if it is refused, no textures are
        // created and camTexture keeps its earlier value.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (null != camTexture)
                camTexture.Stop();
            WebCamDevice[] cameraDevices = WebCamTexture.devices;
            // Devices are sorted by facing; if several share one facing, the last listed wins.
            for (int i = 0; i < cameraDevices.Length; i++)
            {
                if (cameraDevices[i].isFrontFacing)
                    frontCamName = cameraDevices[i].name;
                else
                    rearCamName = cameraDevices[i].name;
            }

            // Requests 1330×700 at 12 fps; the device may deliver a different size or rate.
            rearWebcamTexture = new WebCamTexture(rearCamName, 1330, 700, 12);
            frontWebcamTexture = new WebCamTexture(frontCamName, 1330, 700, 12);
            rearWebcamTexture.Stop();
            frontWebcamTexture.Stop();
            camTexture = rearWebcamTexture;
            camTexture.Play();

            Debug.Log("frontCamName=======" + frontCamName);
            Debug.Log("rearCamName=======" + rearCamName);
        }
    }
    /// <summary>
    /// 是否有前置摄像头
    /// </summary>
    /// <returns></returns>
    public bool HasFrontCamera()
    {
        if (Application.isEditor)
            return false;//PC环境
        // Returns false in the editor; on a device, a front texture must exist and carry a device
        // name.
        return frontWebcamTexture != null && frontWebcamTexture.deviceName != string.Empty;//确保该手机有前置摄像头硬件
    }
   
    /// <summary>
    /// 切换摄像头
    /// </summary>
    public void ChangeCamera()
    {
        Debug.Log("进入ChangeCamera方法");
        if (!HasFrontCamera())
        {
            Debug.Log("没有前置摄像头");
            return;
        }
        // The current feed is stopped before the other starts, so only one camera runs at a time.
        camTexture.Stop();
        if (isFrontActive)
        {
            Debug.Log("切换到后置摄像头");
            camTexture = rearWebcamTexture;
            planeGo.transform.localEulerAngles = planeRearLocalEulerAngles;
            planeGo.transform.localScale = planeRearLocalScale;
            isFrontActive = false;           
        }
        else
        {
            Debug.Log("切换到前置摄像头");
            camTexture = frontWebcamTexture;
            planeGo.transform.localEulerAngles = planeFrontLocalEulerAngles;
            planeGo.transform.localScale = planeFrontLocalScale;
            isFrontActive = true;           
        }
        camTexture.Play();
      
    }
    
    private void OnDestroy()
    {
        Debug.Log("Destroy camera");
        if (camTexture != null)
        {
            camTexture.Stop();
            camTexture = null;
        }
    }

    void Update()
    {
        if (camTexture != null)
        {
            // Reassigned every frame, so the plane shows the new texture right after ChangeCamera.
            p.mainTexture = camTexture;
        }
    }
}

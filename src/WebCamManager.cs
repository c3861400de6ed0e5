/*
 * Shows a device webcam feed on a plane's material and switches between the rear and front
 * cameras. Start stores the plane's material and its rear rotation and scale. It derives the front
 * pose by subtracting 180 degrees from x and negating the z scale. StartWebCam shows the view and
 * runs CallCamera, which asks for webcam permission, creates both textures and plays the rear one.
 * ChangeCamera then swaps the texture and the plane pose together. Update assigns the active
 * texture to the material every frame, and OnDestroy stops it.
 */
using UnityEngine;
using System.Collections;

public class WebCamManager : MonoBehaviour
{

    //用于网络摄像机
    public WebCamTexture camTexture;
    //用于设置前置和后置的摄像机
    WebCamTexture frontWebcamTexture;
    WebCamTexture rearWebcamTexture;
    //用于获得两个摄像机的名字
    string frontCamName;
    string rearCamName;
    //检测设置前是否为后置
    bool isFrontActive;

    public Material p;
    public GameObject planeGo;
    Vector3 planeRearLocalEulerAngles;
    Vector3 planeFrontLocalEulerAngles;
    Vector3 planeRearLocalScale;
    Vector3 planeFrontLocalScale;

    Vector3 initPlaneLocalScale;

    public static WebCamManager Instance;

    public GameObject recordCamera;
    public GameObject arCamera;
    /// <summary>
    /// StartWebCam sets this to RecordCamera, and nothing in this class sets it back.
    /// </summary>
    public CameraType curCamera;

    public enum CameraType
    {
        ARCamera,
        RecordCamera
    }

    public GameObject viewObj;

    void Awake() {
        Instance = this;
    }

    void Start()
    {
        p = planeGo.GetComponent<Renderer>().material;
        initPlaneLocalScale = planeGo.transform.localScale;

        planeRearLocalEulerAngles = planeGo.transform.localEulerAngles;
        // For example, rear angles (90, 0, 0) give front angles (-90, 0, 0).
        planeFrontLocalEulerAngles = new Vector3(planeRearLocalEulerAngles.x - 180f, planeRearLocalEulerAngles.y, planeRearLocalEulerAngles.z);
        planeRearLocalScale = planeGo.transform.localScale;
        // Negating z flips the plane, so a scale of (1, 1, 1) becomes (1, 1, -1) for the front
        // camera.
        planeFrontLocalScale = new Vector3(planeGo.transform.localScale.x, planeGo.transform.localScale.y, -planeGo.transform.localScale.z);
    }

    public void StartWebCam() {
        viewObj.SetActive(true);
        StartCoroutine(CallCamera());
        curCamera = CameraType.RecordCamera;
    }

    public void HideARCamera() {
        arCamera.SetActive(false);

    }


    IEnumerator CallCamera()
    {
        // Yielding the request waits for the user's answer. The rest runs only if webcam access
        // was granted.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            // Stops a texture left from an earlier call before both textures are replaced.
            if (camTexture!=null)
            {
                camTexture.Stop();
            }
            //返回手机上所有摄像机设备名字
            WebCamDevice[] devices = WebCamTexture.devices;
            // When several devices face the same way, the last one listed wins. A missing
            // direction leaves that name unset.
            for (var i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing)
                    frontCamName = devices[i].name;
                else
                    rearCamName = devices[i].name;
            }

            // Both textures request 1330x700 at 12 fps, and the device may supply a different
            // size. Only the rear texture is played.
            rearWebcamTexture = new WebCamTexture(rearCamName, 1330, 700, 12);
            frontWebcamTexture = new WebCamTexture(frontCamName, 1330, 700, 12);

            rearWebcamTexture.Stop();
            frontWebcamTexture.Stop();

            camTexture = rearWebcamTexture;
            camTexture.Play();
            //恢复后置画面的位置和翻转
            planeGo.transform.localEulerAngles = planeRearLocalEulerAngles;
            planeGo.transform.localScale = planeRearLocalScale;
            isFrontActive = false;
            Debug.Log("frontCamName=======" + frontCamName);
            Debug.Log("rearCamName=======" + rearCamName);
        }
    }

    /// <summary>
    /// In the editor this is always false. On a device it is false too until CallCamera has made the
    /// textures.
    /// </summary>
    public bool HasFrontCamera() {
        if (Application.isEditor) {
            return false;
        }
        // A front texture with an empty device name counts as no front camera.
        return frontWebcamTexture != null && frontWebcamTexture.deviceName != string.Empty;
    }

    /// <summary>
    /// 摄像头切换按钮
    /// </summary>
    public void ChangeCamera() {
        Debug.Log("进入ChangeCamera方法");
        // Without a front camera the method returns before stopping the current texture, so the
        // feed keeps running.
        if (!HasFrontCamera()) {
            Debug.Log("没有前置摄像头");
            return;
        }
        // Only one texture plays at a time: the current one stops before the other starts.
        camTexture.Stop();
        if (isFrontActive)
        {
            Debug.Log("切换到后置摄像头");
            camTexture = rearWebcamTexture;
            //切换图片位置
            planeGo.transform.localEulerAngles = planeRearLocalEulerAngles;
            //翻转画面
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

    void OnDestroy()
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
            // Reassigned every frame, so the material follows camTexture after a switch without
            // other code touching the material.
            p.mainTexture = camTexture;
        }
    }

}

/*
 * Shows the first camera device's live feed on an object named BackgroundPlane, and re-poses that
 * plane for the screen orientation on every GUI pass. Start runs a coroutine that waits for camera
 * permission before it creates and plays the WebCamTexture. A screenshot coroutine saves the whole
 * screen as a PNG under the persistent data path and holds isScreenshot true while it works.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraViewManager : MonoBehaviour
{
    private static CameraViewManager _Instance;
    public static CameraViewManager Instance { get { return _Instance; } }

    public GameObject BackgroundPlane;
    public WebCamTexture cameraTexture;

    public bool isScreenshot;

    private void Awake()
    {
        _Instance = this;
        // Replaces any inspector value with a lookup by name, so the field becomes null if no
        // object has that name.
        BackgroundPlane = GameObject.Find("BackgroundPlane");
    }

    void Start()
    {
        // The screen's height is passed as the requested width, and its width as the requested
        // height.
        StartCoroutine(CameraView(Screen.height, Screen.width));
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame, and each pass re-applies the pose, undoing any
        // setOrientation turn while the orientation is one of the four handled.
        ViewOrientation();
    }

    public void setOrientation()
    {
        BackgroundPlane.transform.localEulerAngles = BackgroundPlane.transform.localEulerAngles + new Vector3(0, 0, 90);
    }


    private void ViewOrientation()
    {
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            BackgroundPlane.transform.localEulerAngles = new Vector3(180, 90, 270);
            BackgroundPlane.transform.localPosition = new Vector3(0, 0, 166);
        }
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            BackgroundPlane.transform.localEulerAngles = new Vector3(90, 90, 270);
            BackgroundPlane.transform.localPosition = new Vector3(0, 0, 93.5f);
        }
        if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            BackgroundPlane.transform.localEulerAngles = new Vector3(270, 90, 270);
            BackgroundPlane.transform.localPosition = new Vector3(0, 0, 93.5f);
        }
        if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            BackgroundPlane.transform.localEulerAngles = new Vector3(0, 90, 270);
            BackgroundPlane.transform.localPosition = new Vector3(0, 0, 166);
        }

    }


    public IEnumerator CameraView(int width, int height)
    {
        cameraTexture = null;
        // Waits for the permission prompt to finish; if access is denied, nothing else happens and
        // cameraTexture stays null.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (cameraTexture != null)
                cameraTexture.Stop();

            WebCamDevice[] cameraDevices = WebCamTexture.devices;
            if (cameraDevices.Length > 0)
            {
                string deviceName = cameraDevices[0].name;
                Debug.Log("CameraDeviceName : " + deviceName);
                cameraTexture = new WebCamTexture(deviceName, width, height, 1);
                BackgroundPlane.GetComponent<Renderer>().material.mainTexture = cameraTexture;
                cameraTexture.Play();
            }
            else
            {
                Debug.Log("无法找到相机驱动！");
            }
        }
    }

    /// <summary>
    /// 保存相机的截图
    /// </summary>
    /// <returns></returns>
    private IEnumerator CameraScreenshot()
    {
        isScreenshot = true;
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        texture.Apply();
        byte[] byt = texture.EncodeToPNG();
        Destroy(texture);
        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/PhotoImage"))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/PhotoImage");
        }
        // Files are named by seconds since startup, such as 12.5.png, so two captures with the
        // same Time.time overwrite each other.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/PhotoImage/" + Time.time + ".png", byt);
        cameraTexture.Play();
        isScreenshot = false;
    }
}

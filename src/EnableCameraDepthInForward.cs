/*
 * Makes the attached camera render a depth texture, leaving any depth texture mode that is already
 * set unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    // Use this for initialization
	void Start () {
        Set();
	}

    private void Set()
    {
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }

}

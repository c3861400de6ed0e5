/*
 * Checks once a second, after a one-second delay; if this object has not moved since the last
 * check, it reports the target as lost.
 */
using UnityEngine;

public class CloudCameraCleaner : MonoBehaviour
{
    public CloudPlayVideo video;
    Vector3 prePosition = new Vector3();

	// Use this for initialization
	void Start ()
    {
        InvokeRepeating("ClearVideo", 1, 1);
	}

    void ClearVideo()
    {
        if (prePosition == transform.position)
        {
            video.LostTarget();
        }

        prePosition = transform.position;
    }
}

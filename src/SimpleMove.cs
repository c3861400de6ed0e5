/*
 * Moves the player by the input axes and, while any touch is down, forward along its facing. Each
 * frame it copies the camera's rotation onto the player, and in LateUpdate it places the camera
 * 0.3 units above the player.
 */
using UnityEngine;

public class SimpleMove : MonoBehaviour {

    public float moveSpeed;

    // 移动的物理组件
    Rigidbody rb;
    
    public Transform mainCamera;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update () {

        float vertical = Input.GetAxis("Vertical");
        float horizontal = Input.GetAxis("Horizontal");

        // Axis movement is in world space, so Vertical always moves along world Z whatever the
        // facing; only the touch path uses transform.forward.
        transform.position += new Vector3(horizontal, 0, vertical) * Time.deltaTime * moveSpeed;

        if (Input.touchCount > 0)
        {
            transform.position += transform.forward * Time.deltaTime * moveSpeed;
        }

        if (mainCamera != null)
        {
            // The camera's rotation drives the player's heading, not the other way round.
            if (mainCamera.rotation != transform.rotation)
            {
                transform.rotation = mainCamera.rotation;
            }
        }

    }

    void LateUpdate()
    {
        if (mainCamera != null)
        {
            mainCamera.position = transform.position + new Vector3(0, 0.3f, 0);
        }
    }
    public void OnGUI()
    {
    }

    bool CanMove()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.forward, out hit, 100))
        {
            if (hit.collider.CompareTag("Wall"))
            {
                //控制距离墙的距离才可以行走
                if (Vector3.Distance(transform.position, hit.point) < 0.50d)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }
    
}

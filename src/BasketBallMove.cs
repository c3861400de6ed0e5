/*
 * Launches a freshly spawned ball along dir scaled by the controller's moveSpeed. Each frame it
 * then multiplies the velocity by modify until the speed is 10 or lower, and it destroys the ball
 * after 10 seconds.
 */
using UnityEngine;
using System.Collections;

public class BasketBallMove : MonoBehaviour
{

    public AudioClip sound;

    public Vector3 dir;
    public float modify;
    private Rigidbody rb;


    void Awake()
    {

        rb = GetComponent<Rigidbody>();
    }
    void Start()
    {
        // Start runs after the controller has set dir in the same frame. If that raycast missed,
        // dir stays zero and the ball is not launched.
        rb.velocity = dir * GameObject.Find("BasketBallController").GetComponent<BasketBallController>().moveSpeed;
        Invoke("ClearBall", 10f);
        StartCoroutine(ModifyVelocity());
    }

    /// <summary>
    /// 动态调整自身的速度（方向不变）
    /// </summary>
    /// <returns></returns>
    IEnumerator ModifyVelocity()
    {
        // With modify below 1 the speed shrinks geometrically. For example, 20 with modify 0.9
        // falls to 10 or lower after 7 frames.
        while (rb.velocity.sqrMagnitude > 10f * 10f)
        {
            rb.velocity = rb.velocity * modify;
            yield return null;
        }
    }

    /// <summary>
    /// 清除篮球
    /// </summary>
    void ClearBall()
    {
        Destroy(gameObject);
    }
	
    public void OnCollisionEnter(Collision collision)
    {
    }

}

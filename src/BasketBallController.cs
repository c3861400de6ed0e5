/*
 * Spawns a ball at the main camera whenever a single touch lands while the game runs, and aims it
 * at the point that the touch's ray hits within 100 units. The aim goes into the new ball's
 * BasketBallMove, which reads it together with moveSpeed from this controller when its own Start
 * runs.
 */
using UnityEngine;

public class BasketBallController : MonoBehaviour
{
    public GameObject ball;
   

    private Camera mainCamera;

    public bool isStart;

    /// <summary>
    /// This is added to the Y of the unit aim so that shots arc upward, and the result is no longer
    /// unit length. For example, a level aim of (1,0,0) becomes (1,0.5,0), a length of about 1.12.
    /// </summary>
    private float addUp = 0.5f;
    public float moveSpeed = 20f;

    void Start()
    {
        mainCamera = Camera.main;
    }
   

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 1f)
        {
            isStart = true;
        }
        else
        {
            isStart = false;
        }

        if (isStart)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.touchCount  == 1)
                {
                    GameObject newBall = Instantiate(ball, mainCamera.transform.position, Quaternion.identity) as GameObject;

                    BasketBallMove bballMove = newBall.GetComponent<BasketBallMove>();

                    Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit, 100))
                    {
                        bballMove.dir = (hit.point - mainCamera.transform.position).normalized;
                        bballMove.dir = bballMove.dir + new Vector3(0, addUp, 0);
                    }
                }
            }
        }
    }


}

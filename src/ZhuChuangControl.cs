/*
 * Handles touch input on the model this component sits on. A one-finger tap raycasts from the
 * ZhuChuangCam camera to classify what was touched, and a two-finger pinch scales the model in
 * 0.05 steps between 1 and 3. Awake finds four time-of-day models and a shader, which Start
 * applies to each of them. Start then registers this component with FindSceneManager as both its
 * refresh handler and its sound handler.
 */
using UnityEngine;
using Assets.scripts.UI.Find;

public class ZhuChuangControl : MonoBehaviour,IRefresh,ISound
{
    private Camera mainCamera;
    /// <summary>
    /// 缩放速度
    /// </summary>
    private float zoomSpeed = 0.05f;
    /// <summary>
    /// 上一次双指间距离
    /// </summary>
    private float lastDistance;
    /// <summary>
    /// 当前双指间距离
    /// </summary>
    private float curDistance;

    /// <summary>
    /// 区分是拖拽还是点击空白处
    /// </summary>
    private int flag;

    #region 模型早中晚

    /// <summary>
    /// 早上模型
    /// </summary>
    private GameObject morningObj;
    /// <summary>
    /// 中午模型
    /// </summary>
    private GameObject noonObj;
    /// <summary>
    /// 下午模型
    /// </summary>
    private GameObject afternoonObj;
    /// <summary>
    /// 晚上模型
    /// </summary>
    private GameObject nightObj;

    /// <summary>
    /// 替换材质球shader
    /// </summary>
    private Shader matShader;
    #endregion

    private void Awake()
    {
        morningObj = GameObject.Find("zhuchuang_moring");
        noonObj = GameObject.Find("zhuchuang_Noon");
        afternoonObj = GameObject.Find("zhuchuang_Afternoon");
        nightObj = GameObject.Find("zhuchuang_night");
        matShader = Resources.Load<Shader>("Shaders/SF_Basematerials");
    }
    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        mainCamera = GameObject.Find("ZhuChuangCam").GetComponent<Camera>();
        // Accessing .material gives each renderer its own material instance, so only these four
        // objects get the new shader.
        morningObj.GetComponent<MeshRenderer>().material.shader = matShader;
        noonObj.GetComponent<MeshRenderer>().material.shader = matShader;
        afternoonObj.GetComponent<MeshRenderer>().material.shader = matShader;
        nightObj.GetComponent<MeshRenderer>().material.shader = matShader;
        // Overwrites whatever handlers were registered earlier; between this class and Y_Aoudio,
        // whichever Start runs later keeps the ISound slot.
        FindSceneManager.Instance.IRefreshImpl = this;
        FindSceneManager.Instance.ISoundImpl = this;
    }
    private Vector3 last = new Vector3();
    private Vector3 cur = new Vector3();
    private Vector3 screenSpace;
    private Vector3 offset;
    void Update()
    {
        //拖拽移动
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100))
                {
                    // Only the tap's first frame is tested, with a ray limited to 100 units: flag
                    // 1 marks a hit on the object named ZhuChuangObj, 2 a hit on anything else and
                    // 0 a miss.
                    if (hit.collider.gameObject.name == "ZhuChuangObj")
                    {
                        // offset is the gap between this object and the touch point projected at
                        // the object's own screen depth.
                        flag = 1;
                        //返回选定对象的二维屏幕坐标  
                        screenSpace = mainCamera.WorldToScreenPoint(transform.position);
                        //物体减去当前触摸点坐标  坐标之间的距离以vector3表示  
                        offset = transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenSpace.z));

                    }
                    else
                    {
                        flag = 2;
                    }
                }
                else
                {
                    flag = 0;
                }
            }
        }

        //缩放操作
        if (Input.touchCount == 2)
        {
            //第二根手指刚按下时，以当前双指间距离为起点
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                // Taking the baseline when the second finger lands keeps the first pinch frame
                // from comparing against a stale distance.
                lastDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            }
            //获取模型缩放比例，超过最大值或者小于最小值，执行停止缩放操作
            if (transform.localScale.x < 1)
            {
                // The range check runs before this frame's step, so a scale of 2.98 grows to 3.03
                // and is only pulled back to 3 on the next frame, which then skips scaling.
                transform.localScale = new Vector3(1, 1, 1);
                return;
            }
            else if (transform.localScale.x > 3)
            {
                transform.localScale = new Vector3(3, 3, 3);
                return;
            }

            //获取双指间距离
            curDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

            //放大模型
            if (curDistance > lastDistance)
            {
                // Only the direction of the change matters: any widening adds 0.05 per axis per
                // frame, however far the fingers moved.
                transform.localScale = transform.localScale + new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
            }
            //缩小模型
            else if (curDistance < lastDistance)
            {
                transform.localScale = transform.localScale - new Vector3(zoomSpeed, zoomSpeed, zoomSpeed);
            }

            // Stored every frame, so each comparison is between consecutive frames.
            lastDistance = curDistance;
        }
    }

    /// <summary>
    /// 刷新模型晨中晚
    /// </summary>
    public void Refresh()
    {
        // Calls UIMenuControl.instance with 0, then resets the pinch scale to its minimum of 1.
        UIMenuControl.instance.GetZhuChuangObj(0);
        this.transform.localScale = new Vector3(1, 1, 1);
    }

    private bool isSound = true;
    /// <summary>
    /// 音乐开关
    /// </summary>
    public void SoundSwitch()
    {
        // Mutes all sound by disabling the main camera's AudioListener rather than stopping
        // sources, so Camera.main must carry one.
        isSound = !isSound;
        if (isSound)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
        }
        else
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
        }
    }
}

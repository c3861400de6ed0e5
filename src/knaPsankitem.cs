/*
 * NGUI drag-and-drop puzzle piece. Released over an object tagged "kinNapsItem", it swaps parents
 * with that object, snaps both to their new parent's origin and adjusts zUIManager.Self.count.
 * Released anywhere else, it snaps back to its own parent's origin. It then passes open to
 * ContrastPostionEasy and to ContrastPostion, and for each check that returns true it activates
 * video when isFullScreen is set.
 */
using UnityEngine;

public class knaPsankitem : UIDragDropItem
{
    
    /// <summary>
    /// The first Awake sets the instance; later pieces stay usable but cannot be reached through
    /// Instance.
    /// </summary>
    private static knaPsankitem _Instance;
    public static knaPsankitem Instance
    { 
        get { return _Instance; }
    }
    
    
    public bool open;
    /// <summary>
    /// This field hides the inherited name property, so name here reads the field, while
    /// transform.name gives the object's name.
    /// </summary>
    public string name;
    public bool isFullScreen;
    // Found by its tag while the scene loads, as the tag lookup skips the object once it is hidden.
    private GameObject video;
    
    
    void Awake()
    {
        if (Instance == null)
        {
            _Instance = this;

        }
        // Every piece gets the same fixed sprite depth of 17 when it wakes.
        transform.GetComponent<UISprite>().depth = 17;
        video = GameObject.FindGameObjectWithTag("Video");
    }
	// Update is called once per frame
	void Update () 
    {

	}
    
    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        print(surface.transform.childCount);
        if (surface.tag == "kinNapsItem")
        {
            
            Transform surfaceParent = surface.transform.parent;
            // The surface takes this piece's old parent first, and then the piece takes the
            // surface's saved parent.
            surface.transform.parent = transform.parent;
            surface.transform.localPosition = Vector3.zero;
            transform.parent = surfaceParent;
            transform.localPosition = Vector3.zero;
            // A positive count drops by 100 per swap, e.g. 250 becomes 150 and 50 becomes -50; a
            // zero or negative count is reset to 0.
            if (zUIManager.Self.count > 0)
            {
                zUIManager.Self.count = zUIManager.Self.count - 100;
            }
            else
            {
                zUIManager.Self.count = 0;
            }
        }
        else
        {
            transform.localPosition = Vector3.zero;
        }
        
        if (zUIManager.Self.ContrastPostionEasy(open) == true)        //如果放到指定的位置
        {
            Debug.LogError("这个贴图到位了");
            if (isFullScreen)              //如果是视频
            {
                video.SetActive(true);
                
            }
                
            else
            {
                
            }
        }
        else
        {
            Debug.Log("移动物体的名字是Cell" + transform.name);
            Debug.Log("碰撞物体的名字是" + name);
            Debug.Log("是错的");
        }
        
        
        
        
        if (zUIManager.Self.ContrastPostion(open) == true)        //如果放到指定的位置
        {
            Debug.LogError("这个贴图到位了");
            if (isFullScreen)              //如果是视频
            {
                video.SetActive(true);
                
            }

            else
            {

            }
        }
        else
        {
            Debug.Log("移动物体的名字是Cell" + transform.name);
            Debug.Log("碰撞物体的名字是" + name);
            Debug.Log("是错的");
        }
    }
}

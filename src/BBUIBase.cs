/*
 * Base for the NGUI panels. Init caches the transform, GameObject, UIPanel and its depth, and Show
 * and Hide toggle the cached GameObject. Subclasses call Init from Awake, so _Obj is set before
 * BBUIManage deactivates or shows them.
 */
using UnityEngine;

public class BBUIBase : MonoBehaviour {

    /// <summary>
    /// 自己GameObject
    /// </summary>
    public GameObject _Obj;
    /// <summary>
    /// 自己的层级
    /// </summary>
    public int _Depth;
    /// <summary>
    /// 自己的Panel
    /// </summary>
    public UIPanel _UIPanel;
    /// <summary>
    /// UI对象
    /// </summary>
    public Transform _Trans;
    /// <summary>
    /// 当前Panel标签
    /// </summary>
    public string _PanelIdx;

    /// <summary>
    /// 需要缩小至透明程度
    /// </summary>
    public float DisappearTime = 1.0f;

    public float AppearTime = 0.5f;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        _Trans = transform;
        _Obj = gameObject;
        Debug.Log("+++++++++++++++:" + _Obj);
        _UIPanel = gameObject.GetComponent<UIPanel>();
        _Depth = _UIPanel.depth;
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public virtual void Show()
    {
        Debug.Log("+++++++++++++++:" + _Obj);
        _Obj.SetActive(true);
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public virtual void Hide()
    {
        Debug.Log("Hide++++++:" + _Obj);
        _Obj.SetActive(false);
    }
}

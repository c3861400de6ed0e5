/*
 * Base panel behaviour: Init caches this object's transform, GameObject, UIPanel and that panel's
 * depth, and Show and Hide switch _Obj on and off, so _Obj must be set, by Init or in the
 * inspector, before either is called.
 */
using UnityEngine;

public class GoldUibase : MonoBehaviour
{

    public float DisappearTime = 1f;//淡出时间
    public float AppearTime = 0.5f;//淡入时间
    public GameObject _Obj;
    public int _Depth;
    public UIPanel _UIPanel;
    public Transform _Trans;
    public string _PanelIdx;

    public virtual void Init()
    {
        _Trans = this.transform;
        _Obj = this.gameObject;
        Debug.Log("+++++++++++++++:" + _Obj);
        _UIPanel = this.gameObject.GetComponent<UIPanel>();
        _Depth = _UIPanel.depth;
    }
    public virtual void refresh()
    {

    }
    public virtual void Show()
    {
        Debug.Log("+++++++++++++++:" + _Obj);
        _Obj.SetActive(true);
    }
    public virtual void Hide()
    {
        Debug.Log("Hide++++++:" + _Obj);
        _Obj.SetActive(false);
    }
}

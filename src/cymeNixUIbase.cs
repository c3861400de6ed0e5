/*
 * Base for NGUI panels: Init caches the transform, GameObject, UIPanel and that panel's depth, and
 * Show and Hide toggle the cached object, so Init must run before either.
 */
using UnityEngine;

//一级UI界面启动的显示方式
public class cymeNixUIbase : MonoBehaviour
{

	public GameObject _Obj;
	public int _Depth;
	public UIPanel _UIPanel;
	public Transform _Trans;
	public string _PanelIdx;
	public float DisappearTime = 1f;
	public float AppearTime = 0.5f;

	public virtual void Init()
	{
		_Trans = transform;
		_Obj = gameObject;
		_UIPanel = gameObject.GetComponent<UIPanel> ();
		_Depth = _UIPanel.depth;
	}
	public virtual void Show()
	{
		_Obj.SetActive (true);
	}
	public virtual void Hide()
	{
		_Obj.SetActive (false);
	}

}

/*
 * Keeps one shared instance that on Start wraps sixteen scene objects named "0" to "15" as
 * _ShowItem entries, and ContrastPostion reports whether each of them sits in its matching cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class treeMate : MonoBehaviour {
	private static treeMate self;
	List<_ShowItem> Image = new List<_ShowItem>();
	public treeMate(){}
	public static treeMate Self {
		get { return self; }
	}
	void Awake () {
		if (self == null) {
			self = this;
		}
	}
	void Start ()
	{
		for (int i = 0; i < 16; i++) {   
			_ShowItem itm = new _ShowItem();
			itm.init(GameObject.Find(i.ToString()).transform, i);
			Image.Add (itm);
			Debug.Log (Image [i].trans.name);
		}

	}
	void Update () {

	}

	public bool ContrastPostion(bool will){
		foreach (_ShowItem temp in Image)
		{
			Debug.LogError(temp.trans.name);

			// A piece matches when its parent is named "Cell" plus its own name, e.g. piece "7"
			// under "Cell7". The first mismatch returns false, and an empty list returns will as
			// passed.
			if ("Cell"+temp.trans.name==temp.trans.parent.name)
			{
				will=true;
				Debug.LogError("bbb");
			}else{
				Debug.LogError("XXXX");
				will=false;
				break;
			}
		}

		return will;
	}

}
public class _ShowItem
{
	public Transform trans;
	public GameObject obj;
	public string name;
	public int Idx;
	public knaPsankitem kna;
	public _ShowItem() { }
	/// <summary>
	/// Caches the transform, its object, name and index, plus its knaPsankitem component, which is
	/// null when the object has none.
	/// </summary>
	public void init(Transform go, int idx)
	{
		this.trans = go;
		this.obj = go.gameObject;
		this.Idx = idx;
		this.name = go.name;
		this.kna = go.GetComponent<knaPsankitem>();
	}
}

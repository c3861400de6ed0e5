using UnityEngine;

public class gold : MonoBehaviour {
	protected Transform m_transform;
	public float m_speed =1;
	bool bengUP = true;
	// Use this for initialization
	void Start () {
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateMove ();
	}

	protected void UpdateMove()
	{
		// Moves down m_speed units per second in local space, independent of frame rate.
		m_transform.Translate (new Vector3 (0,-m_speed* Time.deltaTime,0));
	}


}

using UnityEngine;

public class righbody : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree per frame, so spin speed follows frame rate.
		transform.Rotate (Vector3.up,1);
	}
}

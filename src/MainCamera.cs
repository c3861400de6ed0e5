/*
 * A component whose Start is empty, so it changes nothing.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

	void Start () {
		
	}
}

/*
 * Destroys its own GameObject when Awake runs; OnEnable does nothing.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	void Awake () {
		Destroy( gameObject );
	}
	
	void OnEnable () {

	}
}

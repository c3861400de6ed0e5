using UnityEngine;

/// <summary>
/// Empty template of Unity callbacks; adds nothing to NcEffectBehaviour.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	// Called at a fixed rate.
	void FixedUpdate()
	{
	}

	public void LateUpdate()
	{
	}

    void OnDrawGizmos()
    {
    }

}

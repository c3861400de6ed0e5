/*
 * Every two seconds, reads the device acceleration on each axis, turns each value into a rough
 * angle and shows both on the label.
 */
using UnityEngine;

public class AccelerationHandler : MonoBehaviour 
{
	public UILabel accelerationLb;
	private float time = 2;

	void Update () 
	{
		time -= Time.deltaTime;
		if(time < 0) {
			time = 2;
			float x = Input.acceleration.x;
			float ax = getAngleByAcceleration (x);
			float y = Input.acceleration.y;
			float ay = getAngleByAcceleration (y);
			float z = Input.acceleration.z;
			float az = getAngleByAcceleration (z);
		accelerationLb.text = "x=" + x + ",y=" + y + ",z=" + z + "\nangleX=" + ax + ",ngleY=" + ay + ",ngleZ=" + az;
	}
	}

	/// <summary>
	/// The angle is a linear scale, not trigonometry: a reading of 0.5 gives 45 and -1 gives -90.
	/// </summary>
	float getAngleByAcceleration(float xyz) {
		return xyz * 90;
	}
}

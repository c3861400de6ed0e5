using UnityEngine;

public class TapTutorial : MonoBehaviour
{
    /// <summary>
    /// Logs where each tap lands and which recognizer sent it.
    /// </summary>
    private void OnTap(TapGesture gesture)
    {
        Debug.Log("Tap gesture detected at " + gesture.Position +
                  ". It was sent by " + gesture.Recognizer.name);
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}

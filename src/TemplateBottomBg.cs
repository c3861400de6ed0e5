/*
 * Shows or hides viewObj. Instance refers to the most recently awakened copy.
 */
using UnityEngine;

public class TemplateBottomBg : MonoBehaviour {
	public static TemplateBottomBg Instance { get; protected set; }

	public GameObject viewObj;

	void Awake() {
		Instance = this;
	}

	public void Show() {
		viewObj.SetActive(true);
	}

	public void Hide() {
		viewObj.SetActive(false);
	}


}

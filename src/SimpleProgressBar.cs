/*
 * Fills a sprite bar and a texture bar and shows a percent label, updating each one only when it
 * is assigned.
 */
using UnityEngine;

/// <summary>
/// 简易进度条
/// </summary>
public class SimpleProgressBar : MonoBehaviour {

	public UISprite barImage;

	public UILabel text;

	public UITexture textureBar;

	/// <summary>
	/// 进度
	/// </summary>
	/// <param name="percent">范围为0—1</param>
	public void ShowProgress(float percent) {
		if (barImage) {
			barImage.fillAmount = percent;
		}

		if (textureBar) {
			textureBar.fillAmount = percent;
		}

		if (text) {
			// Rounds up, so 0.421 shows as 43%.
			text.text = Mathf.CeilToInt(percent * 100) + "%";
		}
	}

	public void ShowProgress(int cur, int max) {
		// The float casts avoid integer division: 3 of 4 gives 0.75 instead of 0.
		float percent = (float)cur / (float)max;
		ShowProgress(percent);
	}

}

/*
 * Holds constant strings: screen-recording button labels, a too-short-recording message and
 * PlayerPrefs key names.
 */
using UnityEngine;

/*シーン1文言類クラス*/

public class Scene1Text{

	/*停止*/
	public const string StopMovie = "结束录屏";

	/*開始*/
	public const string StartMovie = "开始录屏";

	/*PlayerPrefs保持の際のシーン名,ID*/
	public const string PlayerPrefs_SceneName = "sceneName";
	public const string PlayerPrefs_Id = "id";

	/*録画時間短い*/
	public const string MovieRecordTimeLess = "录制时间必须大于4秒";
}

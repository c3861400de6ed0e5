using UnityEngine;

/// <summary>
/// 拍照录屏按钮处理
/// </summary>
public class PhotoMovieBtnHandler : MonoBehaviour {
}

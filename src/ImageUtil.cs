using UnityEngine;

/// <summary>
/// 用于管理图片相关的操作.
/// </summary>
public class ImageUtil {


}

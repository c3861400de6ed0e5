using UnityEngine;

/// <summary>
/// 云识别事件处理: curType是当前识别到的目标类型, 0为没有目标, 2为视频
/// </summary>
public class XCloudEventHandler : MonoBehaviour
{
    public int curType;
}

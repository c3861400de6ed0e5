/*
 * Registers itself with the CloudRecoBehaviour on the same object. When a search result carries
 * metadata, it sets curType to 2 and passes that metadata to video.Init.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 云识别事件处理: curType是当前识别到的目标类型, 0为没有目标, 2为视频
/// </summary>
public class XCloudEventHandler : MonoBehaviour, ICloudRecoEventHandler
{
    public int curType;
    public CloudPlayVideo video;

    void Start()
    {
        CloudRecoBehaviour cloudReco = GetComponent<CloudRecoBehaviour>();
        if (cloudReco != null)
            cloudReco.RegisterEventHandler(this);
    }

    //识别到新目标, 元数据是视频的地址
    public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
    {
        // A result with empty metadata is ignored, so curType and the video stay as they were.
        if (string.IsNullOrEmpty(targetSearchResult.MetaData))
            return;
        curType = 2;
        video.Init(targetSearchResult.MetaData);
    }
}

/*
 * Loads the server JSON at start and then every 60 seconds, and on every tenth frame starts an
 * asset request if the manager allows one.
 */
using UnityEngine;

public class AssetUpdateHelper : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
    {
        InvokeRepeating("LoadJson", 0, 60);
	}
	
    private void LoadJson()
    {
        StartCoroutine(AssetUpdateManager.LoadServerJson());
    }

    public void StopRequest()
    {
        // 停止未完成的请求
        StopAllCoroutines();
    }

	void Update () 
	{
        if (Time.frameCount % 10 == 0)
			AssetUpdateRequest();
	}

    // 请求资源更新
    private void AssetUpdateRequest()
    {
        if (AssetUpdateManager.CanRequest())
            StartCoroutine(AssetUpdateManager.RequestAssetsFile());
    }
}

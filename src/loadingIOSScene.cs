/*
 * Loads the scene named by ProjectManager.instance.currentScene and shows download progress in a
 * label. When AssetUpdateManager says the scene's asset bundle needs downloading, the download
 * runs first. Every path ends in LoadSceneAsync, which holds the new scene back until loading
 * reaches 0.9, loads the optional additive scene, and then lets the main scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingIOSScene : MonoBehaviour
{
    public UILabel progress_lb;

    public Tip tip;
    AsyncOperation async;

    private float _dProgress;  // 当前进度
    private Coroutine coroutine;
 

    private float m_progress;

    void Awake()
    {
        progress_lb.text = string.Empty;
    }

    void Start()
    {
        // A local scene skips the asset bundle check and loads directly.
        bool isLocal = AssetUpdateManager.Instance.IsLocalScene(ProjectManager.instance.currentScene);

        if (!isLocal)
        {
            //存在AB
            bool isNeedDownload = AssetUpdateManager.IsNeedDownload(ProjectManager.instance.currentScene);
            if (isNeedDownload)
            {
                DownLoadAsset();
            }
            else
            {
                Debug.Log("远程服务器上存在该场景对应的assetbundle，不需要下载,直接加载");

                AssetUpdateManager.LoadScene(ProjectManager.instance.currentScene);
                StartCoroutine(LoadSceneAsync(ProjectManager.instance.currentScene, ProjectManager.instance.addtiveScene));
            }
        }
        else
        {
            //不存在AB
            //不存在服务器直接加载本地的
            Debug.Log("远程服务器上不存在该场景对应的assetbundle，直接加载");
            StartCoroutine(LoadSceneAsync(ProjectManager.instance.currentScene, ProjectManager.instance.addtiveScene));
        }
    }

    private void DownLoadAsset()
    {
        AssetUpdateManager.Instance.TargetCreated(
            ProjectManager.instance.currentScene,
            // 当目标加载完成后回调
            () =>
            {
                Debug.Log("下载完成");
                StartCoroutine(LoadSceneAsync(ProjectManager.instance.currentScene, ProjectManager.instance.addtiveScene));
            },
            //进度回调
            (int totalSize, int curSize) =>
            {
                //进度
                float progress = (float)curSize / (float)totalSize;
                Debug.Log("obdelia======="+progress);

                

                // For example, 512 of 2048 gives 0.25, which is shown as 25%.
                int value = Mathf.RoundToInt(progress * 100);

                progress_lb.text = value.ToString() + "%";
            },
            //错误回调
            () =>
            {
                tip.Show("下载失败，准备重新下载！");
                // Each failure shows the tip and starts the download again, with no retry limit.
                DownLoadAsset();
            });
    }

    void OnDisable()
    {
        async = null;
    }

    IEnumerator LoadSceneAsync(string sceneName, string addtiveScene)
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        // With activation held off, Unity stops progress at 0.9 until allowSceneActivation is set
        // true, so the loop waits for 0.9 rather than 1.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            Debug.Log(async.progress);
            yield return null;
        }

        coroutine = null;

        // The additive scene, if named, is loaded before the main scene is allowed to activate.
        if (!string.IsNullOrEmpty(addtiveScene))
            SceneManager.LoadScene(addtiveScene, LoadSceneMode.Additive);

        async.allowSceneActivation = true;
    }

}

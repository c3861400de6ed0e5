/*
 * Loads a scene additively by name and ignores new requests until the current load finishes. It
 * then finds the object named like that scene and moves it into whichever scene is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TargetManager : MonoBehaviour
{
    private static TargetManager _Instance;
    public static TargetManager Instance { get { return _Instance; } }

    public GameObject recCamera;

    private AsyncOperation async;
    private bool isLoad = false;//加载中
    private string mainScene = "Scan";

    private void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// 生成目标
    /// </summary>
    /// <param name="targetName"></param>
    public void GenerateTarget(string targetName)
    {
        // Requests made while a load is running are dropped, not queued.
        if (isLoad)
        {
            return;
        }
        StartCoroutine(LoadTargetScene(targetName));
    }

    IEnumerator LoadTargetScene(string currentName)
    {
        isLoad = true;
        Debug.Log("LoadTargetScene : " + currentName);
        async = SceneManager.LoadSceneAsync(currentName, LoadSceneMode.Additive);
        yield return async;
        isLoad = false;

        GameObject go = GameObject.Find(currentName);
        TargetToMainScene(go);//把目标移动到当前场景中，否则会有一部分文件不显示（相机的目标射线需要在同样的环境下）
    }


    void TargetToMainScene(GameObject go)
    {
        // Additive loading leaves the active scene unchanged, so the object goes to the scene that
        // was active before the load.
        mainScene = SceneManager.GetActiveScene().name;
        SceneManager.MoveGameObjectToScene(go, SceneManager.GetSceneByName(mainScene));

    }
}

/*
 * Keeps the current, previous and additive scene names in a persistent instance and moves between
 * scenes through loading scenes. GoScene reads sceneName from a JSON string and waits for
 * AssetUpdateManager's main JSON callback. It then records the scene name and loads "LoadingIOS".
 * GoGameScene does the same bookkeeping at once and loads "LoadingGame".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class ProjectManager : MonoBehaviour {
       private static  ProjectManager m_instance;   //对象初始化
    public string id;
    [HideInInspector]
    public string prevScene;
    [HideInInspector]
    public string currentScene;
    [HideInInspector]
    public string addtiveScene;
    public GameObject btn;

    public static ProjectManager instance
    {
        get
        {
            return m_instance;

        }
    }

    void Awake()
    {
        // Only the first instance becomes m_instance and persists. Later instances are not
        // destroyed and still wire their own button.
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        UIEventListener.Get(btn).onClick = OnBtnClick;
    }

    void OnBtnClick(GameObject go)
    {
        GoScene("{\"sceneName\":\"FindPolymorph\"}");
    }

    public void GoScene(string jsonParam) {
        var result = JSON.Parse(jsonParam);
        JSONClass param = result.AsObject;
        // The button passes {"sceneName":"FindPolymorph"}, so sceneName becomes FindPolymorph.
        string sceneName = param["sceneName"];
        AssetUpdateManager.Instance.DownloadMainJson(
                        ()=> {
                            Debug.Log("本地已有mainserverjson数据");                            
                // prevScene keeps the last non-null currentScene, so the first call leaves it
                // unset.
                if (currentScene != null)
                {
                    prevScene = currentScene;
                }
                currentScene = sceneName;
                // An empty name still updates currentScene and prevScene, but no scene loads.
                if (!string.IsNullOrEmpty(sceneName))
                {
                    SceneManager.LoadScene("LoadingIOS");
                }

            }
    );
    }

    /// <summary>
    /// 游戏场景调用
    /// </summary>
    /// <param name="sceneName"></param>
    ///  <param name="additiveBG"></param>
    public void GoGameScene(string sceneName, string additiveBG = null) {
        if (currentScene != null) {
            prevScene = currentScene;
        }
        currentScene = sceneName;
        // additiveBG defaults to null, so a call without it clears addtiveScene.
        addtiveScene = additiveBG;
        if (!string.IsNullOrEmpty(sceneName))
        {
            SceneManager.LoadScene("LoadingGame");
        }

    }

}

using UnityEngine;

public class migong_UIController : MonoBehaviour 
{
    /// <summary>
    /// The first instance is kept. After a reload the destroyed one compares equal to null under
    /// Unity's operator, so the new controller takes over.
    /// </summary>
    public static migong_UIController instance = null;

    #region UI物体声明
    /// <summary>
    /// 游戏开始的界面
    /// </summary>
    public GameObject startUI;

    /// <summary>
    /// 游戏主界面
    /// </summary>
    public GameObject mainUI;

    /// <summary>
    /// 第一张地图纸
    /// </summary>
    public GameObject paper1;
    /// <summary>
    /// 第二张地图纸
    /// </summary>
    public GameObject paper2;

    /// <summary>
    /// 第一个钥匙
    /// </summary>
    public GameObject key1;

    /// <summary>
    /// 第二个钥匙
    /// </summary>
    public GameObject key2;


    /// <summary>
    /// 地图
    /// </summary>
    public GameObject miniMapUI;

    /// <summary>
    /// 停止界面
    /// </summary>
    public GameObject stopUI;

    /// <summary>
    /// 赢得游戏的界面
    /// </summary>
    public GameObject winUI;

    /// <summary>
    /// 胜利界面上显示的时间
    /// </summary>
    public UILabel winTime;

    /// <summary>
    /// 游戏失败界面
    /// </summary>
    public GameObject dieUI;

    #endregion

    #region 游戏进度条及计时
    /// <summary>
    /// 计时数字的图片
    /// </summary>
    public UISprite num1_sprite;
    public UISprite num2_sprite;
    public UISprite num3_sprite;
    public UISprite num4_sprite;

    //分钟
    public int num1;
    public int num2; 
    //秒钟
    public int num3; 
    public int num4;

    /// <summary>
    /// 当前时间
    /// </summary>
    private float curTime;
    #endregion

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// 游戏初始化
    /// </summary>
    void Start()
    {
        // curTime marks the last tick. Time.time stops while timeScale is 0, so the clock pauses
        // with the game.
        curTime = Time.time;
    }
    
    
    /// <summary>
    /// 游戏更新
    /// </summary>
	void Update () {
        // 更新 UI
        UpdateTimeUI();

        // 控制游戏暂停
        StopGame();
    }
    
    /// <summary>
    /// 更新UI，显示时间
    /// </summary>
    void UpdateTimeUI()
    {
        // 判断是否到了新的一秒
        if (Time.time - curTime >= 1)
        {
            // Sprites show the value before the increment, so the display trails the counters by
            // one second.
            num4_sprite.spriteName = "pic_" + num4;
            num3_sprite.spriteName = "pic_" + num3;
            num2_sprite.spriteName = "pic_" + num2;
            num1_sprite.spriteName = "pic_" + num1;

            if (++num4 == 10)      //满十秒向十位进位
            {
                num3 ++;
                num4 = 0; 
            }
            // At 0:59 num4 reaches 10 and num3 reaches 6, giving 1:00. num1 has no limit; past
            // 99:59 it becomes 10 and the sprite name becomes "pic_10".
            if (num3 == 6)        //满一分钟向分钟位进位
            {
                num2++;
                num3 = 0; 
            }
            if (num2 == 10)       //满十分钟向十位进位
            {
                num1 ++;
                num2 = 0; 
            }
            
            // Resetting to the current time drops any overshoot, so a long frame still counts as
            // one second.
            curTime = Time.time;
        }
    }
    
    /// <summary>
    /// 游戏暂停
    /// </summary>
    void StopGame()
    {
        //当停止界面、开始界面、胜利界面或失败界面显示时暂停游戏
        if (stopUI.activeInHierarchy || startUI.activeInHierarchy || winUI.activeInHierarchy || dieUI.activeInHierarchy)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }


    /// <summary>
    /// 暂停界面控制器（这里把参数改为与UI相关的物体，因为它可以快速地找到对应的物体）
    /// </summary>
    /// <param name="ui"></param>
    public void ToggleUI(GameObject ui)
    {
        if (ui.activeInHierarchy)
        {
            ui.SetActive(false);
        }
        else
        {
            ui.SetActive(true);
        }
    }
    
    /// <summary>
    ///有地图纸时才能显示，显示地图指南
    /// </summary>
    /// <param name="paper"></param>
    public void ShowMiniMap(GameObject paper)
    {
        // 判断是否有纸才能查看地图指南
        if (paper.activeInHierarchy)
        {
            miniMapUI.SetActive(true);

            paper.SetActive(false);
        }

        // 设置地图页面显示时间为20秒
        Invoke("HideMiniMap", 20);
    }
    
    /// <summary>
    /// 将地图页面设置为非激活状态，隐藏
    /// </summary>
    void HideMiniMap()
    {
        miniMapUI.SetActive(false);
    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void ReloadScene()
    {
        ProjectManager.instance.GoGameScene("migong");
    }
}

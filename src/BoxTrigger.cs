/*
 * When the player enters this trigger, it plays the box sound at this spot, hides every wall in
 * walls, fades the box to 30% opacity and deactivates its own object. ShowWall is scheduled ten
 * seconds later to show the walls again and restore full opacity.
 */
using UnityEngine;

public class BoxTrigger : MonoBehaviour {

    /// <summary>
    /// 宝箱震动的声音
    /// </summary>
    public AudioClip boxSound;

    /// <summary>
    /// 墙，障眼法
    /// </summary>
    public GameObject[] walls;

    /// <summary>
    /// 宝箱
    /// </summary>
    public GameObject texture;

    //玩家触发宝箱及其周围墙的触发区域
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // 播放宝箱震动的声音
            Y_Aoudio.instance.PlaySingleAtPoint(boxSound, transform.position);

            //让这个墙消失
            foreach (GameObject wall in walls)
            {
                wall.SetActive(false);
            }

            // 渲染宝箱
            texture.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 0.3f);

            //关闭这个触发区域
            gameObject.SetActive(false);

            //延迟10秒,恢复这个宝箱
            Invoke("ShowWall", 10);
        }
    }

    /// <summary>
    /// This restores the walls and the box colour, but nothing here re-activates the trigger object
    /// that OnTriggerEnter turned off.
    /// </summary>
    void ShowWall()
    {
        foreach (GameObject wall in walls)
        {
            wall.SetActive(true);
        }
        // 渲染宝箱
        texture.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 1);
    }
}

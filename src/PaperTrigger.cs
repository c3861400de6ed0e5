/*
 * Picking up a map paper turns on the first free paper slot in the UI controller, plays the pickup
 * sound and hides this paper in the world.
 */
using UnityEngine;

public class PaperTrigger : MonoBehaviour {

    /// <summary>
    /// 捡东西的声音
    /// </summary>
    public AudioClip paperSound;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // 判断是否两张全部收集到手，是就直接退出
            if (migong_UIController.instance.paper1.activeInHierarchy && migong_UIController.instance.paper2.activeInHierarchy)
            {
                return;
            }

            // 判断是否有同时出现
            if (migong_UIController.instance.paper1.activeInHierarchy)
            {
                migong_UIController.instance.paper2.SetActive(true);
            }
            else
            {
                migong_UIController.instance.paper1.SetActive(true);
            }

            // 播放捡东西的声音
            Y_Aoudio.instance.PlaySingleAtPoint(paperSound,transform.position);

            //关闭这个纸Gameobject物体
            gameObject.SetActive(false);
        }
    }
}

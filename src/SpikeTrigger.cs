/*
 * On contact, it squashes the player to half height and plays the fail sound. Half a second later
 * it shows the die UI in place of the main UI and closes any open minimap.
 */
using UnityEngine;

public class SpikeTrigger : MonoBehaviour {

    /// <summary>
    /// 失败的声音
    /// </summary>
    public AudioClip failSound;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // 控制角色的缩放
            other.transform.localScale = new Vector3(1, 0.5f, 1);

            // 产生音乐
            Y_Aoudio.instance.PlaySingle(failSound);

            // The delay lets the squash and the sound show before the die UI makes the
            // controller's StopGame pause time.
            Invoke("ShowDieUI", 0.5f);
        }
    }

    void ShowDieUI()
    {
        // 显示失败界面
        migong_UIController.instance.dieUI.SetActive(true);
        migong_UIController.instance.mainUI.SetActive(false);
        if (migong_UIController.instance.miniMapUI.activeInHierarchy)
        {
            migong_UIController.instance.miniMapUI.SetActive(false);
        }
    }
}

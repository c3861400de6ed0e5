/*
 * When the player reaches this trigger, it plays the win sound, swaps the main UI for the win UI,
 * and writes the elapsed time from the controller's four timer digits.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

    public AudioClip winSound;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {            
            // 胜利的音乐
            Y_Aoudio.instance.PlaySingle(winSound);

            // 显示胜利 UI
            migong_UIController.instance.winUI.SetActive(true);
            // Showing winUI also makes the controller's StopGame set Time.timeScale to 0 on its
            // next Update.
            migong_UIController.instance.mainUI.SetActive(false);

            // 显示用时
            migong_UIController.instance.winTime.text = "" + migong_UIController.instance.num1 + migong_UIController.instance.num2 + "分" + migong_UIController.instance.num3 + migong_UIController.instance.num4 + "秒";
        }
    }
}

/*
 * Scores a basket when a ball passes down through this trigger. Entering from above arms flag, and
 * leaving clears it, adding points through the Run panel if it was armed. The Choose panel's
 * current position name sets the points: Choose_btn4 to Choose_btn6 give 2, and any other name
 * gives 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPoint : MonoBehaviour {

    public bool flag;

    static Dictionary<string, int> le;

    public void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Ball"))
        {
            // Compares object centres, so a ball entering from below never arms the flag.
            if (other.transform.position.y > (this.transform.position.y))
            {
                flag = true;
            }
        }

        
    }
  
    public void OnTriggerExit(Collider other)
    {
        BBUIChoose choose = BBUIManage.Self.panelDic["Choose"].GetComponent<BBUIChoose>();
        BBUIRun uiRun = BBUIManage.Self.panelDic["Run"].GetComponent<BBUIRun>();
        if (other.CompareTag("Ball"))
        {
            if(flag)
            {
                switch (choose.curPos.name)
                {
                    case "Choose_btn1":
                    case "Choose_btn2":
                    case "Choose_btn3":
                    default:
                        uiRun.AddScore(3);
                        break;
                    case "Choose_btn4":
                    case "Choose_btn5":
                    case "Choose_btn6":
                        uiRun.AddScore(2);
                        break;


                }
            }
            flag = false;
           
        }
    }
}

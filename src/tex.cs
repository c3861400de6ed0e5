using UnityEngine;
using UnityEngine.UI;

    public class tex : MonoBehaviour
    {
        //设置定时时间(以秒为单位)
        public long startTime = 1462980300;
        //获取现在的时间
        long nowTime;
        private long fixedTime = 10;
        private bool isOver;



        void Start()
        {
            // Seconds since the Unix epoch: ticks are 100 ns, so dividing by 10,000,000 gives
            // seconds. DateTime.UtcNow keeps the result free of the device's UTC offset.
            nowTime = (System.DateTime.UtcNow.Ticks - System.DateTime.Parse("1970-01-01").Ticks) / 10000000;
            Debug.Log(nowTime.ToString());

            //从0秒开始每一秒调用一次方法
            InvokeRepeating("CountDown", 0f, 1f);
        }

        void Update()
        {

            // Once the count reaches 0, Canvas hides and the countdown stops.
            if (fixedTime == 0)
            {
                GameObject.Find("Canvas").SetActive(false);
                CancelInvoke("CountDown");
                fixedTime--;
            }

            // nowTime is read again each frame, so the countdown can end while the game runs.
            nowTime = (System.DateTime.UtcNow.Ticks - System.DateTime.Parse("1970-01-01").Ticks) / 10000000;
            if (!isOver && nowTime - startTime >= fixedTime)
            {
                Debug.Log("倒计时结束");

                isOver = true;
            }
        }

        public void CountDown()
        {
            fixedTime--;


            if (fixedTime > 0)
            {
                // The modulo keeps only the seconds part, e.g. 75 shows as 15.
                GameObject.Find("Text").GetComponent<Text>().text = (fixedTime % 60).ToString()+"秒";
            }
            else {
            GameObject.Find("Text").GetComponent<Text>().text = 0.ToString() +"秒";

            }
           
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(10, 50, 1000, 250), "Tex"))
            {
                //开启或者关闭游戏物体
              GameObject longjuanfeng = GameObject.Find ("longjuanfeng");
              if (longjuanfeng != null)
              {
                  longjuanfeng.SetActive(false);
              }
            }
        }

    }

/*
 * Reacts to tagged objects that enter its trigger. Tags 0, 2 and 3 cost the goldPaly player one
 * life, and every object tagged 0 to 3 is destroyed. For tag 0 it bounces UI panel 9 with a
 * one-off DOTween sequence. For tags 2 and 3 it replays a paused tween, gated by a countdown that
 * Update runs.
 */
using UnityEngine;
using DG.Tweening;
public class glodClear : MonoBehaviour
{
    protected AudioSource m_audio;
    public AudioClip m_shootClip;
    protected bool Off;
    /// <summary>
    /// Seconds left in the countdown. Sub plays the panel forward while this is above zero, and
    /// backwards once it runs out.
    /// </summary>
    protected float SubTime = 0.02f;
    // Use this for initialization
    void Start()
    {
        m_audio = Y_Aoudio.instance.efxSource;
        // Built once, then paused with auto-kill off, so that the DOPlayForward and
        // DOPlayBackwards calls in Sub can replay it on the same transform.
        UIManager.Self.Dic_ShowState[9].trans.DOLocalMoveY(-636,0.1f).SetEase(Ease.OutBounce).SetAutoKill(false).Pause();
    }

    // Update is called once per frame
    void Update()
    {
        if (Off)
            SubTime -= Time.deltaTime;
    }


    void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "0":
                goldPaly.Instance.m_life --;
                Sequence mySequence0 = DOTween.Sequence();
                    // Drops panel 9 to -636, waits 0.08 s, then returns it to 15.
                    mySequence0.Append (UIManager.Self.Dic_ShowState[9].trans.DOLocalMoveY(-636,0.1f).SetEase(Ease.OutElastic));
                    mySequence0.AppendInterval (0.08f);
                    mySequence0.Append (UIManager.Self.Dic_ShowState[9].trans.DOLocalMoveY(15, 0.1f).SetEase(Ease.OutElastic));  

                Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[5]);
                Destroy(other.gameObject);
                      
             
                break;
            case "1":
                Destroy(other.gameObject);
                break;
            case "2":
                goldPaly.Instance.m_life -=1;
                Off = true;
                Sub();
                Destroy(other.gameObject);
                break;
             case "3":
                goldPaly.Instance.m_life -=1;
                Off = true;
                Sub();
                Destroy(other.gameObject);
                break;
             default:
                break;
            
        }
        
    }

    public void Sub()
    {
        // The first hit sees SubTime at 0.02 and plays forward. A hit at least 0.02 s later plays
        // backwards and restarts the count at 1.
        if (SubTime >0 )
        {
            UIManager.Self.Dic_ShowState[9].trans.DOPlayForward();
            Y_Aoudio.instance.PlaySingle(Y_Aoudio.instance.audioClip[5]);
        }
        else
        {
            UIManager.Self.Dic_ShowState[9].trans.DOPlayBackwards();
            SubTime  = 1;
            Off = false;

        }
    }
}

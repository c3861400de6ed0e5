using UnityEngine;

public class TouchMove : MonoBehaviour {
    
    public Transform player;

    public float moveSpeed;

    //绑定UIEventListener的OnTap代理（1、FingerEvent的代理有OnEvent，2、MultiFingerGesture的代理OnGesture）
    void OnTap(TapGesture gesture)
    {
        
    }


    /// <summary>
    /// Moves while a finger is held still: Started and Updated move, Ended does not.
    /// </summary>
    void OnFingerStationary(FingerMotionEvent e)
    {
        //按住的时候保持移动
        bool isHolding = false;
        if (e.Phase == FingerMotionPhase.Started)
        {
            isHolding = true;                   //开始按下
        }
        else if (e.Phase == FingerMotionPhase.Updated)
        {
            isHolding = true;                   //一直按住
        }
        else if (e.Phase == FingerMotionPhase.Ended)
        {
            isHolding = false;                  //停止按住
        }
        if (isHolding)
        {
            // Translate applies Vector3.forward in the player's local space, so the player moves
            // along its own facing, as SimpleMove does for a touch.
            player.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        }
    }
}

/*
 * Steps an Animator through the trigger names in fsmName, one per tap, and wraps back to the
 * start. A tap advances only when layer 0 is currently in the state named after the current entry,
 * with its first letter upper-cased. Taps made while that state has not been reached are therefore
 * ignored. ResetAnimation jumps back to the first entry.
 */
using UnityEngine;

public class TapHandler : MonoBehaviour
{
    public Animator animator;
    public string[] fsmName;
    /// <summary>
    /// idx is the position in fsmName of the trigger fired last; it starts at 0.
    /// </summary>
    int idx = 0;
    public void OnTapGesture(TapGesture topGesture)
    {
        if(fsmName!=null && fsmName.Length > 0)
        {
            // State names are the trigger names with the first letter capitalised: "walk" gives
            // "Walk". An empty entry makes Substring(0,1) throw.
            string stateName = fsmName[idx].Substring(0,1).ToUpper() + fsmName[idx].Substring(1);
            bool hasFinish = animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
            Debug.Log(stateName + "=======" + fsmName[idx] +"======"+ hasFinish);  
            
            if (hasFinish)
            {
                idx++;
                // Wraps around: with three names, idx goes 0, 1, 2, 0.
                if(idx >= fsmName.Length)
                {
                    idx = 0;
                }
                Debug.Log("idx=====" + idx + "=====" +fsmName[idx]);
              
                animator.SetTrigger(fsmName[idx]);
            }
        }
    }

    public void ResetAnimation()
    {
        if (fsmName != null && fsmName.Length > 0)
        {
            Debug.Log("ResetAnimation========" + fsmName[0]);
            idx = 0;
            // This fires the first trigger directly, without checking the current state.
            animator.SetTrigger(fsmName[0]);
        }
    }


}

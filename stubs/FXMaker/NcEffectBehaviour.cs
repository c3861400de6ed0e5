// Stand-in for FXMaker: NcEffectBehaviour, the base of the effect scripts, and NsEffectManager, which passes
// speed and activation changes to every effect script under an object; written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    /// The last speed rate NsEffectManager gave this effect (1: normal speed).
    public float SpeedRate { get { return speedRate; } }
    float speedRate = 1;

    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
        speedRate = fSpeedRate;
    }

    /// Told before NsEffectManager.SetActiveRecursively (de)activates the object; effects that link
    /// other objects pass it on.
    public virtual void OnSetActiveRecursively(bool bActive)
    {
    }
}

public static class NsEffectManager
{
    // objects being handled, so effects that link each other in a loop stop
    static readonly HashSet<GameObject> busy = new HashSet<GameObject>();

    /// Changes the speed of the effects on target and under it while they play.
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (!target || !busy.Add(target)) return;
        try
        {
            foreach (NcEffectBehaviour e in target.GetComponentsInChildren<NcEffectBehaviour>(true))
                e.OnUpdateEffectSpeed(fSpeedRate, true);
        }
        finally { busy.Remove(target); }
    }

    /// Tells the effects, then sets target and every object under it active or inactive.
    public static void SetActiveRecursively(GameObject target, bool bActive)
    {
        if (!target || !busy.Add(target)) return;
        try
        {
            foreach (NcEffectBehaviour e in target.GetComponentsInChildren<NcEffectBehaviour>(true))
                e.OnSetActiveRecursively(bActive);
            foreach (Transform t in target.GetComponentsInChildren<Transform>(true))
                t.gameObject.SetActive(bActive);
        }
        finally { busy.Remove(target); }
    }
}

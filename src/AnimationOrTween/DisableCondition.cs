/*
 * Values -1, 0 and 1 match Direction's Reverse, Toggle and Forward numbers.
 */
using UnityEngine;
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

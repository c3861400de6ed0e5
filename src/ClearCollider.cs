/*
 * When this component is destroyed, it removes every Collider on this object and its active
 * children and tallies them in count.
 */
using UnityEngine;

public class ClearCollider : MonoBehaviour {

    int count;

    /// <summary>
    /// 销毁碰撞体
    /// </summary>
    public void OnDestroy()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();

        foreach (Collider collider in colliders)
        {
            GameObject.Destroy(collider);
            count++;
        }
    }
}

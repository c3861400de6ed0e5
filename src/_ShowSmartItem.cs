/*
 * Caches a scene object's transform, GameObject and Renderer with its table index; init leaves
 * name unset.
 */
using UnityEngine;

public class _ShowSmartItem
{
    public Transform trans;
    public GameObject obj;
    public int Idx;
    public string name;
    public Renderer rend;

    public void init(Transform go, int idx)
    {
        trans = go;
        obj = go.gameObject;
        // Null when the object has no Renderer, and material swaps on it then throw.
        rend = obj.GetComponent<Renderer>();
        Idx = idx;
    }
}

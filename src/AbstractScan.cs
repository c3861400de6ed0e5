/*
 * Base component whose static Instance exposes one abstract Refresh operation to its callers.
 */
using UnityEngine;

public abstract class AbstractScan : MonoBehaviour
{
    public static AbstractScan Instance { get; set; }
    public abstract void Refresh();
}

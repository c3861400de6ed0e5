/*
 * Placeholder component: its Start method is empty.
 */
using UnityEngine;

public class Minimap : MonoBehaviour {

    void Start()
    {
       
    }
    
}

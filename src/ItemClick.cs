/*
 * On click, and only while the paper is active, it opens the minimap through the UI controller and
 * then hides the paper.
 */
using UnityEngine;

public class ItemClick : MonoBehaviour {

    public GameObject paper;
    public GameObject key;

    void Start()
    {
        
    }

    public void OnClick()
    {
        if (paper.activeInHierarchy)
        {
            migong_UIController.instance.ShowMiniMap(paper);
            paper.SetActive(false);
        }
    }
}

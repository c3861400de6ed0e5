/*
 * Keeps the first instance as a static singleton and registers it with FindSceneManager as the
 * refresh handler. It also indexes the FallingObject children 0 to 3 as _ShowGold entries. Refresh
 * passes the call on to the runPlan panel, which reloads the scene.
 */
using System.Collections.Generic;
using Assets.scripts.UI.Find;
using UnityEngine;

public class treeDM : MonoBehaviour, IRefresh
{
    static treeDM self = null;
    public static treeDM Self
    {
        get
        {
            return self;
        }
    }

    public Dictionary<int, _ShowGold> Dic_ShowGold = new Dictionary< int, _ShowGold>();

    private void Awake()
    {

        if (self == null)
        {
            self = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        FindSceneManager.Instance.IRefreshImpl = this;
        // Keys 0 to 3 match the child names; each child must exist, because init reads
        // go.gameObject.
        for (int i = 0; i < 4; i++)
        {
            _ShowGold ShowGold = new _ShowGold();
            ShowGold.init(transform.Find("FallingObject/"+i),i);
            Dic_ShowGold.Add(i, ShowGold);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Refresh()
    {
        UIManager.Self.panelDic["runPlan"].refresh();
    }


}

/// <summary>
/// Holds a transform together with its GameObject for lookup by index in Dic_ShowGold.
/// </summary>
public class _ShowGold
{
    public Transform trans;
    public GameObject obj;
    public _ShowGold()
    {
    }
    
    public void init(Transform go, int idx)
    {
        trans = go;
        obj = go.gameObject;
    }

}

/*
 * Base class for the sliding menu panels. Subclasses call Init from Awake so that the cached
 * transform, GameObject, UIPanel and depth are ready before their own Start. Show and Hide only
 * toggle the GameObject's active state.
 */
using UnityEngine;

public class GoldSmartUibase : MonoBehaviour
{
    public float DisappearTime = 1.0f;

    public float AppearTime = 0.5f;

    public GameObject _Obj;

    public int _Depth;

        public UIPanel _UIPanel;

        public Transform _Trans;

        public string _PanelIdx;

        public virtual void Init()
        {
            _Trans = transform;
            _Obj = gameObject;
            // Without a UIPanel on the object, GetComponent returns null and reading its depth on
            // the next line throws.
            _UIPanel = gameObject.GetComponent<UIPanel>();
            _Depth = _UIPanel.depth;
        }

        //Panel显示
        public virtual void Show()
        {

            _Obj.SetActive(true);

        }

        //Panel隐藏
        public virtual void Hide()
        {
            _Obj.SetActive(false);
        }


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
}

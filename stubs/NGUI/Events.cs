// Stand-in for NGUI: EventDelegate, UIEventListener, UICamera, UIButton, UISlider, UIDragDropItem,
// written from the calls in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

/// A callback to run later: a delegate, or a method named on a MonoBehaviour (as the inspector sets it).
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(Callback call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    /// The argument the inspector gives a method that takes one.
    public class Parameter { public UnityEngine.Object obj; }
    public Parameter[] parameters = new Parameter[0];

    public bool Execute()
    {
        if (callback != null) { callback(); return true; }
        bool arg = parameters.Length > 0;
        return target != null && Engine.Call(target, methodName, arg ? parameters[0].obj : null, arg);
    }

    /// Runs each delegate of the list; one that throws is logged and the rest still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            try { if (d != null) d.Execute(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public override string ToString() { return callback != null ? callback.Method.Name : target + "." + methodName; }
}

/// Turns the NGUI messages an object receives into delegate calls.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public VoidDelegate onClick;
    public BoolDelegate onSelect, onPress;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDrop(GameObject dropped) { if (onDrop != null) onDrop(gameObject, dropped); }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

/// The UI camera: delivers NGUI events to objects as messages.
public class UICamera : MonoBehaviour
{
    public float rangeDistance = -1;

    /// Sends funcName(obj) to every script on go, if go is active; the host's click/select/drag/drop use it.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

/// A button: a click runs its onClick list; its sprite shows normalSprite.
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormalSprite;

    UISprite Sprite { get { return GetComponent<UISprite>() ?? GetComponentInChildren<UISprite>(); } }

    public string normalSprite
    {
        get { UISprite s = Sprite; return mNormalSprite ?? (s != null ? s.spriteName : null); }
        set { mNormalSprite = value; UISprite s = Sprite; if (s != null) s.spriteName = value; }
    }

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// A slider from 0 to 1; a change of value runs onChange (not again while it runs). Dragging it moves the value.
public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget;
    float mValue = 1;
    bool notifying;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            if (notifying) return;
            notifying = true;
            try { EventDelegate.Execute(onChange); }
            finally { notifying = false; }
        }
    }

    void OnDrag(Vector2 delta)
    {
        UIWidget w = foregroundWidget ?? GetComponent<UIWidget>();
        if (w != null && w.width > 0) value += delta.x / w.width;
    }
}

/// An item that can be dragged and dropped; subclasses react in OnDragDropRelease.
public class UIDragDropItem : MonoBehaviour
{
    public bool isDragging;
    Transform startParent;

    /// Drags the item over surface and lets go there (null: over nothing); the surface then gets OnDrop(item).
    public void DragDrop(GameObject surface)
    {
        isDragging = true;
        startParent = transform.parent;
        if (surface != null) transform.position = surface.transform.position;
        OnDragDropRelease(surface);
        UICamera.Notify(surface, "OnDrop", gameObject);
    }

    /// Ends the drag with the item back under the parent it had when the drag began.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        isDragging = false;
        if (transform.parent != startParent) transform.SetParent(startParent, true);
    }
}

// The scenes the host can load: each builds, in code, the few objects, components and field values
// that its scripts look up, as Unity would load them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// Marks a builder in Scenes: the scene takes the method's name.
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute { }

public static partial class Scenes
{
    public static void Register()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            if (m.IsDefined(typeof(SceneAttribute), false))
                SceneManager.Register(m.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
    }

    /// Makes the object at PATH (and the parents it needs) with the given components.
    public static GameObject Obj(string path, params Type[] components)
    {
        Transform parent = null;
        foreach (string part in path.Split('/'))
        {
            Transform t = parent != null ? parent.Find(part) : null;
            if (t == null)
            {
                foreach (GameObject g in Engine.AllObjects())
                    if (parent == null && g.transform.parent == null && g.name == part) t = g.transform;
            }
            if (t == null) { t = new GameObject(part).transform; t.SetParent(parent, false); }
            parent = t;
        }
        foreach (Type c in components) parent.gameObject.AddComponent(c);
        return parent.gameObject;
    }

    [Scene]
    static void Sandbox()
    {
        Obj("Spinner", typeof(righbody));
        Obj("Coin", typeof(gold));
    }
}

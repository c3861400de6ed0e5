// Stand-in for Unity's engine (UnityEngine): Transform, the hierarchy and its local and world pose.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override void OnCloned() { children = new List<Transform>(); m_Parent = null; }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
                foreach (Component c in SubTree().SelectMany(t => t.gameObject.components).ToList())
                    if (c.gameObject.activeInHierarchy != wasActive) Engine.ActiveChanged(c, !wasActive);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Roots always report index 0, and SetSiblingIndex leaves them in place, whereas Unity
        /// orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent != null ? m_Parent.children.IndexOf(this) : 0; }
        public void SetSiblingIndex(int index) { if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Insert(index, this); } }
        public void SetAsLastSibling() { if (m_Parent != null) SetSiblingIndex(m_Parent.children.Count - 1); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal IEnumerable<Transform> SubTree()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.SubTree()) yield return t;
        }

        // a path relative to this transform, inactive children too
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales multiply component by component down the chain and ignore parent rotation, so
        /// under a rotated, non-uniformly scaled parent this and TransformPoint differ from Unity's
        /// matrix-based results.
        /// </summary>
        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 t, Space space) { position += space == Space.Self ? rotation * t : t; }
        public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
        public void Translate(Vector3 t, Transform relativeTo) { position += relativeTo != null ? relativeTo.rotation * t : t; }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            if (space == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
    }
}

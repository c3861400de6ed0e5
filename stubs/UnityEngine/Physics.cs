// Stand-in for Unity's physics (UnityEngine): box and sphere colliders, a Rigidbody moved by its velocity,
// Physics.Raycast, trigger and collision messages on overlap of bounds in the fixed step, and OnMouseDown/Up.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic, freezeRotation;
        public Rigidbody() { Physics.Hook(); }
        internal override void OnCloned() { Physics.Hook(); }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        protected Collider() { Physics.Hook(); }
        internal override void OnCloned() { Physics.Hook(); }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // the world-space axis-aligned box around the collider
        internal abstract void GetBounds(out Vector3 min, out Vector3 max);
        // distance along the ray to where it enters the collider; a ray starting inside does not hit
        internal abstract bool Hit(Ray ray, out float distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.TransformPoint(center);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            // in the box's own space the ray keeps its parameter, so the entry parameter is the world distance
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            if (enter < 0 || enter > exit) return false;
            distance = enter;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), r = Vector3.one * WorldRadius();
            min = c - r; max = c + r;
        }
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float r = WorldRadius(), b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            float disc = b * b - c;
            distance = 0;
            if (c <= 0 || b > 0 || disc < 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            return true;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        class Contact { public Collider a, b; public bool trigger; }
        static List<Contact> contacts = new List<Contact>();
        static Collider pressed;

        /// Joins the player loop (again after Engine.Reset); each new or copied collider or rigidbody calls it.
        public static void Hook()
        {
            Engine.AfterFixedStep -= FixedStep; Engine.AfterFixedStep += FixedStep;
            Engine.BeforeUpdate -= MouseStep; Engine.BeforeUpdate += MouseStep;
        }

        static List<GameObject> Active() { return Engine.AllObjects().Where(g => g.activeInHierarchy).ToList(); }
        static List<Collider> Colliders() { return Active().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList(); }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance);
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float best = maxDistance, d;
            foreach (Collider c in Colliders())
                if (c.Hit(ray, out d) && d <= best) { best = d; hit.collider = c; }
            if (hit.collider == null) return false;
            hit.distance = best;
            hit.point = ray.GetPoint(best);
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.GetBounds(out amin, out amax); b.GetBounds(out bmin, out bmax);
            // The overlap test compares world axis-aligned bounds, so a rotated box or a sphere
            // touches anything inside its bounding box. Unity tests the colliders' real shapes.
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // bodies move, then pairs that start or stop overlapping get their messages
        static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            // Bodies here only move by velocity and gravity, and nothing stops or bounces them
            // when their colliders meet. Unity's solver pushes overlapping non-trigger colliders
            // apart.
            foreach (Rigidbody rb in Active().SelectMany(g => g.GetComponents<Rigidbody>()))
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }

            List<Collider> all = Colliders();
            var live = new HashSet<Collider>(all, ReferenceEqualityComparer.Instance);
            var now = new List<Contact>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Any rigidbody on either side is enough for a pair to count here, kinematic
                    // or not. Unity sends collision messages only when at least one side has a
                    // non-kinematic rigidbody.
                    if (ra == null && rb == null || ra == rb || !Overlap(a, b)) continue;
                    Contact old = contacts.FirstOrDefault(k => k.a == (object)a && k.b == (object)b);
                    if (old != null) { now.Add(old); continue; }
                    Contact c = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    now.Add(c);
                    if (c.trigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                    else
                    {
                        Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
                        // Only enter messages and OnTriggerExit are sent here; this stub never
                        // sends OnCollisionExit or any Stay message, and Unity sends both.
                        Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = vb - va });
                        Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = va - vb });
                    }
                }
            // as in Unity, a pair that ends because one side was disabled or destroyed gets no exit message
            foreach (Contact c in contacts)
                if (c.trigger && !now.Contains(c) && live.Contains(c.a) && live.Contains(c.b))
                { Send(c.a, "OnTriggerExit", c.b); Send(c.b, "OnTriggerExit", c.a); }
            contacts = now;
        }

        static void Send(Collider self, string message, object arg)
        {
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // OnMouseDown goes to the object under the pointer, OnMouseUp to the same one when the button is released
        static void MouseStep()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = null;
                Camera cam = Camera.main;
                RaycastHit hit;
                if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    pressed = hit.collider;
                    pressed.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                Collider c = pressed;
                pressed = null;
                c.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

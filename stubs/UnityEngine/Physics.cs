// Stand-in for UnityEngine.Physics: box colliders oriented by their transforms, Raycast (nearest
// hit, distance, layer mask; triggers are hit, as Unity's default), and per-frame overlap
// contacts that send OnCollisionEnter/Stay and OnTriggerEnter/Exit where one side has a Rigidbody
// or CharacterController, honouring IgnoreLayerCollision and IgnoreCollision. Also
// Renderer.isVisible: in front of an enabled camera and inside its field of view.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(Collider, Collider)> s_IgnoredPairs = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset()
        {
            s_IgnoredLayers.Clear();
            s_IgnoredPairs.Clear();
            s_Contacts.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_IgnoredLayers.Add((layer1, layer2));
            s_IgnoredLayers.Add((layer2, layer1));
        }

        public static void IgnoreCollision(Collider a, Collider b)
        {
            s_IgnoredPairs.Add((a, b));
            s_IgnoredPairs.Add((b, a));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0) return false;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Box.Of(c).Intersect(origin, dir, out float t) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
                }
            }
            return hit;
        }

        internal static IEnumerable<Collider> Colliders()
        {
            foreach (Object o in Engine.FindAll(typeof(Collider)))
                if (o is Collider c && c.enabled) yield return c;
        }

        static bool IsBody(Collider c) =>
            c is CharacterController || c.GetComponentInParent<Rigidbody>() != null;

        internal static void Step()
        {
            List<Collider> all = new List<Collider>(Colliders());
            List<Collider> bodies = all.FindAll(IsBody);
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            foreach (Collider a in bodies)
            {
                Box boxA = Box.Of(a);
                foreach (Collider b in all)
                {
                    if (ReferenceEquals(a, b) || a.gameObject == b.gameObject) continue;
                    if (IsBody(b) && now.ContainsKey((b, a))) continue;
                    if (s_IgnoredPairs.Contains((a, b)) || s_IgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!boxA.Overlaps(Box.Of(b))) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }

            foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
            {
                (Collider a, Collider b) = pair.Key;
                bool began = !s_Contacts.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    if (began) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                }
                else
                {
                    string msg = began ? "OnCollisionEnter" : "OnCollisionStay";
                    Send(a, msg, new Collision { gameObject = b.gameObject, collider = b });
                    Send(b, msg, new Collision { gameObject = a.gameObject, collider = a });
                }
            }
            foreach (KeyValuePair<(Collider, Collider), bool> pair in s_Contacts)
            {
                if (now.ContainsKey(pair.Key) || !pair.Value) continue;
                (Collider a, Collider b) = pair.Key;
                if (a) Send(a, "OnTriggerExit", b);
                if (b) Send(b, "OnTriggerExit", a);
            }
            s_Contacts = now;
        }

        static void Send(Collider to, string message, object value)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            Messages.Deliver(to.gameObject, message, value, true);
        }

        /// <summary>A collider as a box in the world: centre, three unit axes, half extents.</summary>
        struct Box
        {
            Vector3 m_Center;
            Vector3[] m_Axes;
            Vector3 m_Half;

            public static Box Of(Collider c)
            {
                Transform t = c.transform;
                Vector3 center, size;
                if (c is CharacterController cc)
                {
                    center = cc.center;
                    size = new Vector3(cc.radius * 2, cc.height, cc.radius * 2);
                }
                else if (c is BoxCollider bc)
                {
                    center = bc.center;
                    size = bc.size;
                }
                else
                {
                    center = Vector3.zero;
                    size = Vector3.one;
                }
                Vector3 s = t.lossyScale;
                Quaternion r = t.rotation;
                return new Box
                {
                    m_Center = t.TransformPoint(center),
                    m_Axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                    m_Half = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2),
                };
            }

            float Half(int i) => i == 0 ? m_Half.x : (i == 1 ? m_Half.y : m_Half.z);

            /// <summary>Slab test in the box's own axes; t is the distance to the entry point,
            /// or 0 when the ray starts inside.</summary>
            public bool Intersect(Vector3 origin, Vector3 dir, out float t)
            {
                float tMin = 0f, tMax = float.PositiveInfinity;
                Vector3 d = origin - m_Center;
                for (int i = 0; i < 3; i++)
                {
                    float o = Vector3.Dot(d, m_Axes[i]), v = Vector3.Dot(dir, m_Axes[i]), h = Half(i);
                    if (Math.Abs(v) < 1e-8f)
                    {
                        if (o < -h || o > h) { t = 0; return false; }
                        continue;
                    }
                    float t1 = (-h - o) / v, t2 = (h - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tMin = Math.Max(tMin, t1);
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax) { t = 0; return false; }
                }
                t = tMin;
                return true;
            }

            float Radius(Vector3 axis) =>
                m_Half.x * Math.Abs(Vector3.Dot(m_Axes[0], axis)) + m_Half.y * Math.Abs(Vector3.Dot(m_Axes[1], axis)) + m_Half.z * Math.Abs(Vector3.Dot(m_Axes[2], axis));

            /// <summary>Separating axis test over the 15 axes of two boxes.</summary>
            public bool Overlaps(Box other)
            {
                Vector3 d = other.m_Center - m_Center;
                if (d.magnitude > m_Half.magnitude + other.m_Half.magnitude) return false;
                List<Vector3> axes = new List<Vector3>(m_Axes);
                axes.AddRange(other.m_Axes);
                foreach (Vector3 a in m_Axes)
                    foreach (Vector3 b in other.m_Axes)
                    {
                        Vector3 c = Vector3.Cross(a, b);
                        if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized);
                    }
                foreach (Vector3 axis in axes)
                    if (Math.Abs(Vector3.Dot(d, axis)) >= Radius(axis) + other.Radius(axis)) return false;
                return true;
            }
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    internal static class Visibility
    {
        internal static bool IsVisible(Renderer r)
        {
            if (!r.enabled || !r.gameObject.activeInHierarchy) return false;
            foreach (Object o in Engine.FindAll(typeof(Camera)))
            {
                if (!(o is Camera cam) || !cam.enabled) continue;
                Vector3 s = cam.WorldToScreenPoint(r.transform.position);
                if (s.z > 0.01f && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height) return true;
            }
            return false;
        }
    }
}

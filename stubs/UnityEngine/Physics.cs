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
            foreach (Object o in Engine.FindAll(typeof(Collider), false))
                if (o is Collider c && c.enabled) yield return c;
        }

        /// <summary>The colliders that move: character controllers, and those of rigidbodies
        /// (on the body's object or under it).</summary>
        static HashSet<Collider> Bodies()
        {
            HashSet<Collider> bodies = new HashSet<Collider>();
            // Character controllers count as moving bodies here, so their overlaps with solid
            // colliders send OnCollisionEnter and OnCollisionStay; Unity reports a controller's
            // collisions through OnControllerColliderHit instead.
            foreach (Object o in Engine.FindAll(typeof(CharacterController), false)) bodies.Add((Collider)o);
            foreach (Object o in Engine.FindAll(typeof(Rigidbody), false))
                foreach (Collider c in ((Rigidbody)o).GetComponentsInChildren<Collider>()) bodies.Add(c);
            return bodies;
        }

        /// <summary>Whether a collider overlaps an upright box (for the pathfinder's scan).</summary>
        internal static bool Overlaps(Collider c, Vector3 center, Vector3 halfExtents) => Box.Of(c).Overlaps(Box.Axes(center, halfExtents));

        internal static void Step()
        {
            List<Collider> all = new List<Collider>(Colliders());
            Box[] boxes = all.ConvertAll(Box.Of).ToArray();
            HashSet<Collider> bodies = Bodies();
            bool[] body = all.ConvertAll(bodies.Contains).ToArray();
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!body[i]) continue;
                Collider a = all[i];
                for (int j = 0; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (i == j || (body[j] && j < i) || !boxes[i].Overlaps(boxes[j]) || a.gameObject == b.gameObject) continue;
                    if (s_IgnoredPairs.Contains((a, b)) || s_IgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }

            foreach (KeyValuePair<(Collider, Collider), bool> pair in now)
            {
                (Collider a, Collider b) = pair.Key;
                bool began = !s_Contacts.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    // Only the enter message is sent for a trigger pair; Unity also sends
                    // OnTriggerStay on each physics step while the pair keeps overlapping.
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
                // Pairs that were solid collisions are skipped, so OnCollisionExit is never sent
                // here, unlike Unity, which sends it when two colliders stop touching.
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
            Vector3 m_Center, m_X, m_Y, m_Z, m_Half;
            float m_Radius;
            (Vector3, Vector3) m_Size;

            public static Box Axes(Vector3 center, Vector3 half) =>
                new Box { m_Center = center, m_X = Vector3.right, m_Y = Vector3.up, m_Z = Vector3.forward, m_Half = half, m_Radius = half.magnitude };

            /// <summary>The collider's box, kept until its transform (or a parent) changes.</summary>
            public static Box Of(Collider c)
            {
                Transform t = c.transform;
                t.Refresh();
                if (c.m_BoxVersion == t.m_Version && c.m_Box is Box cached && cached.m_Size == Size(c)) return cached;
                Box box = Make(c);
                c.m_Box = box;
                c.m_BoxVersion = t.m_Version;
                return box;
            }

            static (Vector3, Vector3) Size(Collider c) =>
                c is CharacterController cc ? (cc.center, new Vector3(cc.radius, cc.height, 0)) : c is BoxCollider bc ? (bc.center, bc.size) : (Vector3.zero, Vector3.zero);

            static Box Make(Collider c)
            {
                Transform t = c.transform;
                Vector3 center, size;
                if (c is CharacterController cc)
                {
                    center = cc.center;
                    // A controller becomes a box twice its radius wide and deep, whereas Unity
                    // tests the capsule it really is, so the box corners reach further than the
                    // capsule would.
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
                    // Any other collider type is treated as a unit cube at its transform, not by
                    // its own shape as in Unity.
                    size = Vector3.one;
                }
                Vector3 s = t.lossyScale;
                Quaternion r = t.rotation;
                Vector3 half = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
                return new Box
                {
                    m_Size = Size(c),
                    m_Center = t.TransformPoint(center),
                    m_X = r * Vector3.right, m_Y = r * Vector3.up, m_Z = r * Vector3.forward,
                    m_Half = half, m_Radius = half.magnitude,
                };
            }

            Vector3 Axis(int i) => i == 0 ? m_X : (i == 1 ? m_Y : m_Z);
            float Half(int i) => i == 0 ? m_Half.x : (i == 1 ? m_Half.y : m_Half.z);

            /// <summary>Slab test in the box's own axes; t is the distance to the entry point. A
            /// ray that starts inside the box doesn't hit it (as in Unity).</summary>
            public bool Intersect(Vector3 origin, Vector3 dir, out float t)
            {
                float tMin = 0f, tMax = float.PositiveInfinity;
                Vector3 d = origin - m_Center;
                for (int i = 0; i < 3; i++)
                {
                    float o = Vector3.Dot(d, Axis(i)), v = Vector3.Dot(dir, Axis(i)), h = Half(i);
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
                return tMin > 0f;
            }

            float Extent(Vector3 axis) =>
                m_Half.x * Math.Abs(Vector3.Dot(m_X, axis)) + m_Half.y * Math.Abs(Vector3.Dot(m_Y, axis)) + m_Half.z * Math.Abs(Vector3.Dot(m_Z, axis));

            bool Separates(Vector3 axis, Vector3 d, Box other) =>
                axis.sqrMagnitude > 1e-6f && Math.Abs(Vector3.Dot(d, axis)) >= Extent(axis) + other.Extent(axis);

            /// <summary>Separating axis test over the 15 axes of two boxes.</summary>
            public bool Overlaps(Box other)
            {
                Vector3 d = other.m_Center - m_Center;
                if (d.magnitude > m_Radius + other.m_Radius) return false;
                for (int i = 0; i < 3; i++)
                    if (Separates(Axis(i), d, other) || Separates(other.Axis(i), d, other)) return false;
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        if (Separates(Vector3.Cross(Axis(i), other.Axis(j)).normalized, d, other)) return false;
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
                if (o is Camera cam && cam.enabled && InView(cam, r.transform.position)) return true;
            return false;
        }

        /// <summary>In front of the camera and inside its field of view.</summary>
        internal static bool InView(Camera cam, Vector3 p)
        {
            Vector3 s = cam.WorldToScreenPoint(p);
            return s.z > 0.01f && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
        }
    }
}

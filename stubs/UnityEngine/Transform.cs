// Stand-in for UnityEngine.Transform: the parent/child hierarchy with local and world position,
// rotation and scale composed as Unity does (world = parent's TRS applied to the local TRS).
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        [SerializeField] Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        // The world pose, kept until this or a parent changes (a dirty transform's children are
        // dirty too).
        bool m_Dirty = true;
        internal int m_Version;
        Vector3 m_WorldPosition, m_WorldScale;
        Quaternion m_WorldRotation;

        internal Transform() { }

        void Changed()
        {
            if (m_Dirty) return;
            m_Dirty = true;
            foreach (Transform child in m_Children) child.Changed();
        }

        internal void Refresh()
        {
            if (!m_Dirty) return;
            m_Version++;
            if (m_Parent == null)
            {
                m_WorldPosition = m_LocalPosition;
                m_WorldRotation = m_LocalRotation;
                m_WorldScale = m_LocalScale;
            }
            else
            {
                m_Parent.Refresh();
                m_WorldPosition = m_Parent.TransformPoint(m_LocalPosition);
                m_WorldRotation = m_Parent.m_WorldRotation * m_LocalRotation;
                m_WorldScale = Vector3.Scale(m_Parent.m_WorldScale, m_LocalScale);
            }
            m_Dirty = false;
        }

        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; Changed(); } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; Changed(); } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; Changed(); } }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get { Refresh(); return m_WorldPosition; }
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get { Refresh(); return m_WorldRotation; }
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale { get { Refresh(); return m_WorldScale; } }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Local to world, through the cached world pose (scales compose per axis, as
        /// long as no non-uniform scale sits above a rotation).</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Refresh();
            return m_WorldPosition + m_WorldRotation * Vector3.Scale(m_WorldScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Refresh();
            Vector3 v = Quaternion.Inverse(m_WorldRotation) * (p - m_WorldPosition);
            return new Vector3(Div(v.x, m_WorldScale.x), Div(v.y, m_WorldScale.y), Div(v.z, m_WorldScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;

            m_Parent?.m_Children.Remove(this);
            m_Parent = newParent;
            m_Parent?.m_Children.Add(this);
            m_Dirty = false;
            Changed();

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (m_Parent != null)
                {
                    Vector3 ps = m_Parent.lossyScale;
                    localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
                else
                {
                    localScale = scale;
                }
            }
            Engine.ActivationChanged(m_GameObject, wasActive);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(Vector3 translation)
        {
            // Space.Self: the offset is along this transform's own axes.
            position = position + rotation * translation;
        }

        /// <summary>
        /// Only direct children are matched, by exact name; a path such as "a/b", which Unity
        /// resolves through descendants, finds nothing here.
        /// </summary>
        public Transform FindChild(string childName)
        {
            foreach (Transform child in m_Children)
                if (child.name == childName) return child;
            return null;
        }

        /// <summary>
        /// Walks a copy of the child list, so reparenting inside the loop still visits each child
        /// once, where Unity's enumerator reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }
}

// Stand-in for UnityEngine.Object, GameObject and Component: object identity with Unity's null
// rules (a destroyed object equals null and converts to false), the GameObject hierarchy and its
// components, activation, Instantiate's deep copy with reference remapping, Find, Destroy at the
// end of the frame and DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public string name
        {
            get => m_Name;
            set => m_Name = value ?? string.Empty;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object o) => o is Object other ? this == other : (o == null && m_Destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The stub marks the root of whatever hierarchy the object belongs to, whereas Unity
            // accepts only root objects (or components on them) and warns without marking anything
            // when given a child.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

        /// <summary>Copies an asset (material, texture...): a plain memberwise copy.</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal int m_Order;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => m_Transform.GetComponent<T>();
        public T[] GetComponents<T>() => m_Transform.GetComponents<T>();
        public T GetComponentInParent<T>() => m_Transform.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => m_Transform.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => m_Transform.GetComponentInChildren<T>();

        public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The mesh is a new empty Mesh, unlike Unity, which assigns its built-in cube mesh to
            // the primitive.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }
    }

    /// <summary>
    /// Only Cube exists in this stub; Unity's enum also has Sphere, Capsule, Cylinder, Plane and
    /// Quad.
    /// </summary>
    public enum PrimitiveType { Cube }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal int m_Seq;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;

        public new string name
        {
            get => m_GameObject != null ? m_GameObject.name : base.name;
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public override string ToString() => this ? name + " (" + GetType().Name + ")" : "null";

        public T GetComponent<T>()
        {
            foreach (Component c in m_GameObject.m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_GameObject.m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (Component c in Walk(transform, false))
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in Walk(transform, false))
                if (c is T t) results.Add(t);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is T found && !c.m_Destroyed) return found;
            }
            return default;
        }

        /// <summary>Components of a hierarchy, depth first, on active objects unless asked.</summary>
        internal static IEnumerable<Component> Walk(Transform root, bool includeInactive)
        {
            if (!includeInactive && !root.m_GameObject.activeInHierarchy) yield break;
            foreach (Component c in root.m_GameObject.m_Components.ToArray())
                if (!c.m_Destroyed) yield return c;
            foreach (Transform child in root.m_Children.ToArray())
                foreach (Component c in Walk(child, includeInactive))
                    yield return c;
        }

        public void SendMessage(string methodName) => Messages.Send(m_GameObject, methodName, null, false);

        public void SendMessageUpwards(string methodName)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.m_Parent)
                any |= Messages.Deliver(t.m_GameObject, methodName, null, false);
            if (!any) Debug.Log("SendMessageUpwards " + methodName + " has no receiver!");
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}

// The stand-in engine's own runtime (what Unity's player does): the build's scene list and
// loading, the object registry, message dispatch (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, OnLevelWasLoaded), destruction at the end of the frame, and the frame
// loop at 1/60 s of game time. The host registers scenes and drives frames through this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>
    /// Runs the player's loop over a registry of game objects and components. Scenes are build
    /// callbacks keyed by index. Components are indexed by exact type, with a cached list of
    /// matching types per queried type that is cleared whenever a new type appears. Scripts are
    /// woken, enabled, started, updated, disabled and destroyed through flags that every step
    /// checks. Destroy calls queue objects until the end of the frame, and a scene load requested
    /// mid-frame runs after that. Destroyed entries are dropped from the registry in one compact
    /// pass.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        sealed class Scene
        {
            public string Name;
            public Action Build;
        }

        static readonly SortedDictionary<int, Scene> s_Scenes = new SortedDictionary<int, Scene>();
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
        static readonly Dictionary<Type, List<Component>> s_ByType = new Dictionary<Type, List<Component>>();
        static readonly Dictionary<Type, List<Component>[]> s_Matching = new Dictionary<Type, List<Component>[]>();
        static int s_Seq;
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static int s_Order;
        static bool s_Loading;
        static int? s_PendingLoad;
        static int s_FocusCycle;
        static bool s_Compact;

        internal static int LoadedLevel = -1;
        internal static string LoadedLevelName = string.Empty;

        /// <summary>Every line the game printed, and every exception its scripts threw.</summary>
        public static readonly List<string> Printed = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested { get; internal set; }

        /// <summary>The player closes the game.</summary>
        public static void Quit() => QuitRequested = true;

        public static void AddScene(int index, string name, Action build) =>
            s_Scenes[index] = new Scene { Name = name, Build = build };

        internal static int SceneCount => s_Scenes.Count == 0 ? 0 : s_Scenes.Keys.Max() + 1;

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, Scene> s in s_Scenes)
                if (s.Value.Name == name) return s.Key;
            return -1;
        }

        internal static void Print(string line)
        {
            Printed.Add(line);
            Output?.WriteLine(line);
        }

        internal static void Report(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            string where = e.StackTrace?.Split('\n')[0].Trim() ?? string.Empty;
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        /// <summary>Destroys everything and clears the engine's state: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Scripts.Clear();
            s_ByType.Clear();
            s_Matching.Clear();
            s_DestroyQueue.Clear();
            s_PendingStart.Clear();
            s_PendingLoad = null;
            s_FocusCycle = 0;
            s_Scenes.Clear();
            LoadedLevel = -1;
            LoadedLevelName = string.Empty;
            QuitRequested = false;
            Printed.Clear();
            Errors.Clear();
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            UnityEngine.Random.Reset();
            Physics.Reset();
            LeanTween.Reset();
            Billing.Reset();
            Ads.Reset();
            CardboardFeed.Reset();
            UIInput.Release();
        }

        /// <summary>Loads the first scene, as the player does at launch.</summary>
        public static void Start(int firstScene) => Load(firstScene, true);

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime - 0.001));

        /// <summary>
        /// A frame here runs, in order: time advance, focus messages, UI input, one physics step,
        /// pending Starts, Update, invokes, coroutines, tweens, LateUpdate, the destroy queue and
        /// any requested load. Unity instead runs physics on its own fixed step, which can happen
        /// zero or several times in one frame.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            if (s_FocusCycle > 0)
            {
                Broadcast("OnApplicationFocus", s_FocusCycle == 2 ? (object)false : true);
                s_FocusCycle--;
            }
            UIInput.Dispatch();
            Physics.Step();
            RunStarts();
            foreach (MonoBehaviour mb in s_Scripts.ToArray())
                if (mb.m_Started && mb.m_EnabledActive && !mb.m_Destroyed) Messages.Update(mb);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            LeanTween.Tick();
            foreach (MonoBehaviour mb in s_Scripts.ToArray())
                if (mb.m_Started && mb.m_EnabledActive && !mb.m_Destroyed) Messages.LateUpdate(mb);
            UIInput.Release();
            FlushDestroyQueue();
            if (s_PendingLoad.HasValue)
            {
                int index = s_PendingLoad.Value;
                s_PendingLoad = null;
                Load(index, false);
            }
            Input.EndFrame();
        }

        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> pending = s_PendingStart.Where(mb => !mb.m_Started && mb.m_EnabledActive && !mb.m_Destroyed).ToList();
                s_PendingStart.Clear();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.m_Started || !mb.m_EnabledActive || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    Messages.Call(mb, "Start", null, false);
                }
            }
        }

        internal static void RequestLoad(int index)
        {
            // Unity logs an error for a scene that is not in the build; here it is reported as an
            // ArgumentException in Errors, and no load is queued, so the current scene stays.
            if (!s_Scenes.ContainsKey(index))
            {
                Report(new ArgumentException("Scene " + index + " is not in the build's scene list"));
                return;
            }
            s_PendingLoad = index;
        }

        static void Load(int index, bool first)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            Compact();

            LoadedLevel = index;
            LoadedLevelName = s_Scenes[index].Name;
            Print("== scene " + index + " " + LoadedLevelName + " ==");

            int before = s_Order;
            s_Loading = true;
            try { s_Scenes[index].Build(); }
            finally { s_Loading = false; }

            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Order >= before && go.transform.parent == null && go.activeInHierarchy) Activate(go);

            if (!first) Broadcast("OnLevelWasLoaded", index);
        }

        /// <summary>Sends a message to every script on an active object.</summary>
        internal static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in s_Scripts.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, message, value, true);
        }

        internal static void FocusLostAndBack() => s_FocusCycle = 2;

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            go.m_Order = s_Order++;
            s_Objects.Add(go);
        }

        public static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(go => !go.m_Destroyed).ToArray();

        /// <summary>The components of a type on active objects, in the order they were made.</summary>
        internal static IEnumerable<Object> FindAll(Type type, bool ordered = true)
        {
            if (!s_Matching.TryGetValue(type, out List<Component>[] lists))
            {
                lists = s_ByType.Where(pair => type.IsAssignableFrom(pair.Key)).Select(pair => pair.Value).ToArray();
                s_Matching[type] = lists;
            }
            IEnumerable<Component> all = lists.Length == 1 ? lists[0].ToArray()
                : ordered ? lists.SelectMany(l => l).OrderBy(c => c.m_Seq).ToArray() : lists.SelectMany(l => l).ToArray();
            foreach (Component c in all)
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) yield return c;
        }

        /// <summary>Takes a hierarchy built for a scene out of it: a prefab asset that only
        /// Instantiate copies, never awoken or found.</summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component).gameObject;
            foreach (Component c in Component.Walk(go.transform, true))
            {
                c.m_GameObject.m_IsAsset = true;
                s_Objects.Remove(c.m_GameObject);
                if (c is MonoBehaviour mb) s_Scripts.Remove(mb);
                if (s_ByType.TryGetValue(c.GetType(), out List<Component> list)) list.Remove(c);
            }
            return root;
        }

        internal static void ComponentAdded(Component c)
        {
            ComponentRegistered(c);
            if (c is MonoBehaviour mb && !s_Loading && !c.m_GameObject.m_IsAsset && c.m_GameObject.activeInHierarchy) Wake(mb);
        }

        internal static void ComponentRegistered(Component c)
        {
            if (c.m_GameObject.m_IsAsset || c is Transform) return;
            c.m_Seq = s_Seq++;
            if (!s_ByType.TryGetValue(c.GetType(), out List<Component> list))
            {
                s_ByType[c.GetType()] = list = new List<Component>();
                s_Matching.Clear();
            }
            list.Add(c);
            if (c is MonoBehaviour mb) s_Scripts.Add(mb);
        }

        // ---- activation ----

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake", null, false);
            }
            if (mb.m_Enabled && !mb.m_EnabledActive && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnabledActive = true;
                if (!mb.m_Started) s_PendingStart.Add(mb);
                Messages.Call(mb, "OnEnable", null, false);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Wake(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (go.activeInHierarchy && child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        static void Disable(MonoBehaviour mb)
        {
            Scheduler.StopCoroutines(mb);
            if (!mb.m_EnabledActive) return;
            mb.m_EnabledActive = false;
            Messages.Call(mb, "OnDisable", null, false);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (s_Loading || go.m_IsAsset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || s_Loading || !mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Wake(mb);
            else Disable(mb);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || s_DestroyQueue.Contains(obj)) return;
            s_DestroyQueue.Add(obj);
        }

        static void FlushDestroyQueue()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                List<Component> all = Component.Walk(go.transform, true).ToList();
                foreach (Component c in all)
                    if (c is MonoBehaviour mb && mb.m_Awoken) Messages.Call(mb, "OnDestroy", null, false);
                foreach (Component c in all)
                {
                    c.m_Destroyed = true;
                    c.m_GameObject.m_Destroyed = true;
                    if (c is MonoBehaviour mb) Forget(mb);
                }
                s_Compact = true;
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.m_Awoken) Messages.Call(mb, "OnDestroy", null, false);
                    Forget(mb);
                }
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void Forget(MonoBehaviour mb)
        {
            mb.m_Destroyed = true;
            s_Compact = true;
            Scheduler.Forget(mb);
        }

        /// <summary>Drops destroyed objects from the registry (done in one pass, not one by one).</summary>
        static void Compact()
        {
            if (!s_Compact) return;
            s_Compact = false;
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Scripts.RemoveAll(mb => mb.m_Destroyed);
            foreach (List<Component> list in s_ByType.Values) list.RemoveAll(c => c.m_Destroyed);
        }
    }
}

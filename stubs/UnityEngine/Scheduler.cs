// The stand-in engine's timers: Invoke/InvokeRepeating by name and coroutines, both on scaled
// game time, and message calls by name through reflection (as Unity's SendMessage does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityStandIn
{
    internal static class Scheduler
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Repeat;
            public int CreatedFrame;
        }

        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static void Reset()
        {
            s_Invokes.Clear();
            s_Coroutines.Clear();
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) =>
            s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.s_Time + delay, Repeat = repeat, CreatedFrame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            s_Invokes.RemoveAll(e => e.Target == target && (method == null || e.Method == method));

        internal static void Forget(MonoBehaviour target)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Target, target));
            StopCoroutines(target);
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || e.Due > Time.s_Time + 1e-6 || e.CreatedFrame >= Time.frameCount) continue;
                if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Repeat > 0) e.Due += e.Repeat;
                else s_Invokes.Remove(e);
                Messages.Call(e.Target, e.Method, null, false);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
            // A coroutine on an inactive or destroyed object is reported and handed back already
            // finished, where Unity logs this error and returns null instead of a coroutine.
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Engine.Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                c.m_Finished = true;
                return c;
            }
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Finished = true;
        }

        static void Step(Coroutine c)
        {
            c.m_LastStepFrame = Time.frameCount;
            c.m_Wait = null;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); more = false; }
            if (c.m_Finished) return;
            if (!more) { c.m_Finished = true; return; }
            object current = c.m_Routine.Current;
            // Apart from waits in seconds, nested enumerators, other coroutines and WWW, any
            // yielded value, WaitForEndOfFrame included, resumes on the next frame that runs
            // coroutines, where Unity resumes WaitForEndOfFrame at the end of the same frame.
            if (current is WaitForSeconds w) c.m_ResumeAt = Time.s_Time + w.m_Seconds;
            else if (current is WaitForSecondsRealtime r) c.m_ResumeAt = Time.s_Unscaled + r.m_Seconds;
            else if (current is IEnumerator nested) c.m_Wait = StartCoroutine(c.m_Owner, nested);
            else c.m_Wait = current;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_LastStepFrame >= Time.frameCount) return false;
            if (c.m_Routine.Current is WaitForSeconds) return Time.s_Time + 1e-6 >= c.m_ResumeAt;
            if (c.m_Routine.Current is WaitForSecondsRealtime) return Time.s_Unscaled + 1e-6 >= c.m_ResumeAt;
            if (c.m_Wait is Coroutine inner) return inner.m_Finished;
            if (c.m_Wait is WWW www) return www.isDone;
            return true;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Finished && Ready(c)) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Finished);
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            s_Cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the method by name with no argument, or with the value when it takes
        /// one; returns what it returned. A method that isn't there is skipped.</summary>
        internal static object Call(MonoBehaviour target, string name, object value, bool hasValue)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            // When no value is given and the only method found takes one parameter, that method
            // still runs and gets null, or the default for a value type, where Unity logs that the
            // function requires a parameter and calls nothing.
            MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods[0];
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try { return m.Invoke(target, args); }
            catch (Exception e) { Engine.Report(e); return null; }
        }

        internal static bool Has(MonoBehaviour target, string name) => Find(target.GetType(), name).Length > 0;

        static readonly Dictionary<Type, (Action<MonoBehaviour> update, Action<MonoBehaviour> lateUpdate)> s_Frame =
            new Dictionary<Type, (Action<MonoBehaviour>, Action<MonoBehaviour>)>();

        static Action<MonoBehaviour> Compile(Type type, string name)
        {
            MethodInfo m = Array.Find(Find(type, name), x => x.GetParameters().Length == 0);
            if (m == null) return null;
            System.Linq.Expressions.ParameterExpression p = System.Linq.Expressions.Expression.Parameter(typeof(MonoBehaviour));
            return System.Linq.Expressions.Expression.Lambda<Action<MonoBehaviour>>(
                System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(p, type), m), p).Compile();
        }

        static (Action<MonoBehaviour> update, Action<MonoBehaviour> lateUpdate) Frame(MonoBehaviour target)
        {
            Type type = target.GetType();
            if (!s_Frame.TryGetValue(type, out var calls)) s_Frame[type] = calls = (Compile(type, "Update"), Compile(type, "LateUpdate"));
            return calls;
        }

        static void Run(Action<MonoBehaviour> call, MonoBehaviour target)
        {
            if (call == null) return;
            try { call(target); }
            catch (Exception e) { Engine.Report(e); }
        }

        /// <summary>Update and LateUpdate, compiled once a type: they run every frame.</summary>
        internal static void Update(MonoBehaviour target) => Run(Frame(target).update, target);
        internal static void LateUpdate(MonoBehaviour target) => Run(Frame(target).lateUpdate, target);

        internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && Has(mb, name))
                {
                    any = true;
                    Call(mb, name, value, hasValue);
                }
            }
            return any;
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            if (!Deliver(go, name, value, hasValue))
                Debug.Log("SendMessage " + name + " has no receiver!");
        }
    }
}

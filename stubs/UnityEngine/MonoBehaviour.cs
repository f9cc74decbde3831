// Stand-in for UnityEngine.MonoBehaviour: Invoke, InvokeRepeating and CancelInvoke by method name
// on scaled time, and coroutines (yield null, WaitForSeconds, WaitForSecondsRealtime on unscaled
// time, nested StartCoroutine, WWW), StartCoroutine by name and StopAllCoroutines.
using System.Collections;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledActive;

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Scheduler.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);

        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            object routine = Messages.Call(this, methodName, null, false);
            return routine is IEnumerator e ? StartCoroutine(e) : null;
        }

        public void StopAllCoroutines() => Scheduler.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Finished;
        internal object m_Wait;
        internal double m_ResumeAt;
        internal int m_LastStepFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;

        public WaitForSecondsRealtime(float seconds) { m_Seconds = seconds; }
    }
}

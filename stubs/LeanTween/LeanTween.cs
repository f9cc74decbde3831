// Stand-in for the LeanTween tweening library: value, move, moveLocal, moveLocalY and
// rotateLocal tweens with their easings, delays and update/complete callbacks, ticked once a
// frame by the engine on scaled time. (The project keeps its own copy of LeanTween's LTEvent.)
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five of LeanTween's easing types exist here; the library defines many more.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInQuad, easeInOutQuad, easeOutBounce }

public class LTDescr
{
    internal enum Kind { Value, Move, MoveLocal, MoveLocalY, RotateLocal }

    internal GameObject m_GameObject;
    internal Kind m_Kind;
    internal float m_From, m_To;
    internal Vector3 m_FromV, m_ToV;
    internal float m_Time, m_Delay, m_Elapsed;
    internal bool m_Started;
    internal LeanTweenType m_Ease = LeanTweenType.linear;
    internal Action<float> m_OnUpdate;
    internal Action m_OnComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate) { m_OnUpdate = onUpdate; return this; }
    public LTDescr setEase(LeanTweenType ease) { m_Ease = ease; return this; }
    public LTDescr setDelay(float delay) { m_Delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, LTDescr.Kind kind, float time, float from = 0, float to = 0, Vector3 toV = default)
    {
        LTDescr d = new LTDescr { m_GameObject = go, m_Kind = kind, m_Time = time, m_From = from, m_To = to, m_ToV = toV };
        s_Tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, LTDescr.Kind.Value, time, from, to);
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.Move, time, toV: to);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.MoveLocal, time, toV: to);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Add(gameObject, LTDescr.Kind.MoveLocalY, time, to: to);
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.RotateLocal, time, toV: to);

    public static float easeInOutQuad(float start, float end, float val)
    {
        val /= 0.5f;
        end -= start;
        if (val < 1) return end / 2 * val * val + start;
        val--;
        return -end / 2 * (val * (val - 2) - 1) + start;
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return -t * (t - 2);
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return easeInOutQuad(0, 1, t);
            case LeanTweenType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }

    // The shortest way round from one angle to another.
    static float Closest(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return from + d;
    }

    static void Begin(LTDescr d)
    {
        Transform t = d.m_GameObject.transform;
        switch (d.m_Kind)
        {
            case LTDescr.Kind.Move: d.m_FromV = t.position; break;
            case LTDescr.Kind.MoveLocal: d.m_FromV = t.localPosition; break;
            case LTDescr.Kind.MoveLocalY: d.m_From = t.localPosition.y; break;
            case LTDescr.Kind.RotateLocal:
                d.m_FromV = t.localEulerAngles;
                d.m_ToV = new Vector3(Closest(d.m_FromV.x, d.m_ToV.x), Closest(d.m_FromV.y, d.m_ToV.y), Closest(d.m_FromV.z, d.m_ToV.z));
                break;
        }
    }

    static void Apply(LTDescr d, float k)
    {
        Transform t = d.m_GameObject.transform;
        Vector3 v = d.m_FromV + (d.m_ToV - d.m_FromV) * k;
        switch (d.m_Kind)
        {
            case LTDescr.Kind.Value: d.m_OnUpdate?.Invoke(d.m_From + (d.m_To - d.m_From) * k); return;
            case LTDescr.Kind.Move: t.position = v; break;
            case LTDescr.Kind.MoveLocal: t.localPosition = v; break;
            case LTDescr.Kind.MoveLocalY:
                Vector3 p = t.localPosition;
                p.y = d.m_From + (d.m_To - d.m_From) * k;
                t.localPosition = p;
                break;
            case LTDescr.Kind.RotateLocal: t.localRotation = Quaternion.Euler(v); break;
        }
        d.m_OnUpdate?.Invoke(k);
    }

    /// <summary>Advances every tween by this frame's scaled time; a tween whose object is gone
    /// is dropped.</summary>
    internal static void Tick()
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (!d.m_GameObject)
            {
                s_Tweens.Remove(d);
                continue;
            }
            d.m_Elapsed += Time.deltaTime;
            if (d.m_Elapsed < d.m_Delay) continue;
            if (!d.m_Started)
            {
                d.m_Started = true;
                Begin(d);
            }
            float t = d.m_Time <= 0 ? 1f : Mathf.Clamp01((d.m_Elapsed - d.m_Delay) / d.m_Time);
            try
            {
                Apply(d, t >= 1f ? 1f : Ease(d.m_Ease, t));
                if (t >= 1f)
                {
                    s_Tweens.Remove(d);
                    d.m_OnComplete?.Invoke();
                }
            }
            catch (Exception e)
            {
                // A tween whose step or callback throws is dropped and the exception is reported
                // here, rather than propagating out of the update loop as it would from
                // LeanTween's own update.
                s_Tweens.Remove(d);
                UnityStandIn.Engine.Report(e);
            }
        }
    }

    internal static void Reset() => s_Tweens.Clear();
}

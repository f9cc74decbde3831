// Stand-in for the NGUI widget library: widgets (labels, sprites, textures), buttons with an
// onClick list of EventDelegates (wired by the scenes in place of the inspector), tables, the UI
// camera, and the UITweener tweens TweenAlpha and TweenPosition playing over their duration.
// (The project keeps its own copy of NGUI's UIViewport.)
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void SetHorizontal(Transform parent, float localPos)
        {
            target = parent;
            relative = 0f;
            absolute = Mathf.RoundToInt(localPos);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public Color color = Color.white;

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public string spriteName = string.Empty;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UI2DSprite : UIBasicSprite { }

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

/// <summary>Pressed for the frame of a tap; a disabled button takes no taps.</summary>
public class UIButton : UIButtonColor
{
    public bool isEnabled = true;
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isPressed { get; internal set; }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UITable : UIWidgetContainer { }

public class UICamera : MonoBehaviour
{
    public bool useTouch = true;
    public bool useMouse = true;
}

public static class RealTime
{
    public static float deltaTime => Time.unscaledDeltaTime;
}

/// <summary>A method to call on a target (the inspector's "On Click" entry).</summary>
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (!target) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (m == null)
        {
            Debug.Log("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
            return;
        }
        try { m.Invoke(target, null); }
        catch (System.Exception e) { UnityStandIn.Engine.Report(e); }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

/// <summary>Plays its factor from 0 to 1 (forward) or back (reverse) over its duration, then
/// switches itself off.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    float m_Factor;
    float m_Direction = 1f;

    public void PlayForward() => Play(1f);
    public void PlayReverse() => Play(-1f);

    void Play(float direction)
    {
        m_Direction = direction;
        enabled = true;
        Sample(m_Factor);
    }

    public void ResetToBeginning()
    {
        m_Factor = m_Direction < 0 ? 1f : 0f;
        Sample(m_Factor);
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        m_Factor = Mathf.Clamp01(m_Factor + (duration > 0 ? delta / duration : 1f) * m_Direction);
        Sample(m_Factor);
        if ((m_Direction > 0 && m_Factor >= 1f) || (m_Direction < 0 && m_Factor <= 0f)) enabled = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor) => transform.localPosition = from + (to - from) * factor;
}

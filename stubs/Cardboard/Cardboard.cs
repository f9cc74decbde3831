// Stand-in for the Cardboard SDK: Cardboard.SDK with the viewer's trigger (true for the frame of
// the host's `trigger` command) and the head's rotation (the host's `head YAW PITCH`), and
// CardboardHead, which turns with the head.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    static Cardboard s_Sdk;
    internal static bool s_Triggered;
    internal static Quaternion s_Head = Quaternion.identity;

    /// <summary>The scene's Cardboard, made when there is none (as the SDK does).</summary>
    public static Cardboard SDK
    {
        get
        {
            if (s_Sdk == null) s_Sdk = FindObjectOfType<Cardboard>();
            if (s_Sdk == null) s_Sdk = new GameObject("Cardboard").AddComponent<Cardboard>();
            return s_Sdk;
        }
    }

    void Awake()
    {
        if (s_Sdk == null) s_Sdk = this;
    }

    public bool EnableSettingsButton { get; set; } = true;
    public bool EnableAlignmentMarker { get; set; } = true;

    public bool Triggered => s_Triggered;

    public Quaternion HeadRotation => s_Head;
}

public class CardboardHead : MonoBehaviour
{
    void Update() => transform.localRotation = Cardboard.s_Head;
}

namespace UnityStandIn
{
    /// <summary>What the host's `trigger` and `head` commands do.</summary>
    public static class CardboardFeed
    {
        public static void Trigger()
        {
            Cardboard.s_Triggered = true;
            Engine.Frame();
            Cardboard.s_Triggered = false;
        }

        public static void Head(float yaw, float pitch)
        {
            Cardboard.s_Head = Quaternion.Euler(pitch, yaw, 0);
            Engine.Frame();
        }

        internal static void Reset()
        {
            Cardboard.s_Triggered = false;
            Cardboard.s_Head = Quaternion.identity;
        }
    }
}

// Stand-in for UnityEngine.Input: key, mouse and touch state for the current frame, set by the
// host through UnityStandIn.InputFeed (typed commands), with mouse simulated from the first
// touch as on a phone.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, A = 97, E = 101, O = 111, P = 112, R = 114, W = 119, Escape = 27 }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static bool s_MouseDown, s_MouseUp, s_MouseHeld;
        internal static Vector3 s_MousePosition;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static float GetAxis(string axisName) => 0f;

        public static bool GetMouseButton(int button) => button == 0 && s_MouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;
        public static Vector3 mousePosition => s_MousePosition;

        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_MouseDown = s_MouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held.Clear();
            s_Touches.Clear();
            s_MouseHeld = false;
            s_MousePosition = Vector3.zero;
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>What the host's typed commands do to the input state, frame by frame.</summary>
    public static class InputFeed
    {
        public static void Key(KeyCode key)
        {
            Input.s_Down.Add(key);
            Input.s_Held.Add(key);
            Engine.Frame();
            Input.s_Held.Remove(key);
            Input.s_Up.Add(key);
            Engine.Frame();
        }

        /// <summary>One finger on the screen for this frame, in a phase, at a position.</summary>
        public static void TouchFrame(TouchPhase phase, Vector2 position)
        {
            Input.s_Touches.Clear();
            Input.s_Touches.Add(new Touch { phase = phase, position = position });
            Input.s_MousePosition = position;
            Input.s_MouseDown = phase == TouchPhase.Began;
            Input.s_MouseUp = phase == TouchPhase.Ended;
            Input.s_MouseHeld = phase != TouchPhase.Ended;
            Engine.Frame();
            if (phase == TouchPhase.Ended) Input.s_Touches.Clear();
        }

        /// <summary>A short tap: finger down one frame, up the next, off the screen the frame after.</summary>
        public static void Tap(Vector2 position)
        {
            TouchFrame(TouchPhase.Began, position);
            TouchFrame(TouchPhase.Ended, position);
            Engine.Frame();
        }

        /// <summary>Two short taps 0.05 s apart.</summary>
        public static void DoubleTap(Vector2 position)
        {
            Tap(position);
            Tap(position);
        }

        /// <summary>A drag from the screen's centre by (dx, dy) pixels, held long enough
        /// (a quarter second) not to count as a tap.</summary>
        public static void Drag(float dx, float dy)
        {
            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            const int steps = 14;
            TouchFrame(TouchPhase.Began, start);
            for (int i = 1; i <= steps; i++)
                TouchFrame(TouchPhase.Moved, new Vector2(start.x + dx * i / steps, start.y + dy * i / steps));
            TouchFrame(TouchPhase.Ended, new Vector2(start.x + dx, start.y + dy));
            Engine.Frame();
        }
    }
}

// The stand-in for NGUI's touch dispatch (what UICamera does on a phone) and for looking at the
// screen: a tap on the active, on-screen object of a name (or the button of that caption) sends it OnPress and OnClick, runs its
// button's onClick list and holds the button pressed for that frame; Show lists what is on
// screen and what can be stared at. UI lives in pixels around the screen's centre, so a panel
// slid away is off screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityStandIn
{
    public static class UIInput
    {
        static GameObject s_Pressed;


        public static bool OnScreen(GameObject go)
        {
            Vector3 p = go.transform.position;
            return System.Math.Abs(p.x) <= Screen.width / 2f && System.Math.Abs(p.y) <= Screen.height / 2f;
        }

        /// <summary>The active, on-screen object of that name, else the button of that caption.</summary>
        public static GameObject Find(string name)
        {
            GameObject[] shown = Engine.SceneObjects().Where(go => go.activeInHierarchy && OnScreen(go)).ToArray();
            return shown.FirstOrDefault(go => go.name == name) ?? shown.FirstOrDefault(go => Caption(go) == name);
        }

        static string Caption(GameObject go) => go.GetComponent<UIButton>()?.GetComponentInChildren<UILabel>()?.text;

        /// <summary>Taps the object of that name during the next frame; returns what happened.</summary>
        public static string Tap(string name)
        {
            GameObject go = Find(name);
            if (go == null) return "no active object named " + name + " on screen";
            UIButton button = go.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) return name + " is disabled";
            s_Pressed = go;
            Engine.Frame();
            return null;
        }

        internal static void Dispatch()
        {
            GameObject go = s_Pressed;
            if (go == null) return;
            foreach (UIButton b in go.GetComponents<UIButton>()) b.isPressed = true;
            Messages.Deliver(go, "OnPress", true, true);
            if (go) Messages.Deliver(go, "OnClick", null, false);
        }

        internal static void Release()
        {
            if (s_Pressed != null)
                foreach (UIButton b in s_Pressed.GetComponents<UIButton>()) b.isPressed = false;
            s_Pressed = null;
        }

        /// <summary>The scene, the main camera's place and heading, then what can be chosen by
        /// staring (active and in the main camera's view), the labels, 3D texts, pictures and
        /// buttons on screen.</summary>
        public static List<string> Show()
        {
            List<string> lines = new List<string> { "scene " + Application.loadedLevel + " " + Application.loadedLevelName };
            Camera eye = Camera.main;
            if (eye != null)
                lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "  camera {0} at {1} facing {2:F0} degrees", eye.name, eye.transform.position, eye.transform.eulerAngles.y));
            int gaze = LayerMask.NameToLayer("LookTimerCollisionObjects");
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (eye != null && go.layer == gaze && go.GetComponent<Collider>() != null && Visibility.InView(eye, go.transform.position))
                    lines.Add("  gaze   " + go.name);
                if (!OnScreen(go)) continue;
                UILabel label = go.GetComponent<UILabel>();
                bool caption = go.transform.parent != null && go.transform.parent.GetComponent<UIButton>() != null;
                if (label != null && label.enabled && label.text.Length > 0 && !caption) lines.Add("  label  " + go.name + ": " + label.text.Replace("\n", " / "));
                TextMesh mesh = go.GetComponent<TextMesh>();
                if (mesh != null) lines.Add("  text   " + go.name + ": " + mesh.text);
                UITexture picture = go.GetComponent<UITexture>();
                if (picture != null && picture.mainTexture != null) lines.Add("  image  " + go.name + ": " + picture.mainTexture.name);
                UIButton button = go.GetComponent<UIButton>();
                if (button != null) lines.Add("  button " + go.name + (Caption(go) != null ? " [" + Caption(go) + "]" : "") + (button.isEnabled ? "" : " (disabled)"));
            }
            return lines;
        }
    }
}

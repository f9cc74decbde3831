// Stand-in for UnityEngine's built-in components and assets: Camera (projection for
// WorldToScreenPoint and ScreenPointToRay), Light, renderers and materials (a renderer's
// .material is its own copy), Animator (state names), AudioSource (plays for the clip's length),
// colliders, Rigidbody, meshes, TextMesh, textures, TextAsset.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Scene components and assets hold the fields and calls the game reads. A camera projects
    /// between world and screen using its own position, rotation and field of view. A renderer
    /// copies its shared materials once, on first access to material or materials, and copies again
    /// only after a shared material is set. An animator records each state it moves to. An audio
    /// source counts as playing until a time worked out from its clip's length.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public sealed class Camera : Behaviour
    {
        [SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public Rect rect { get => m_Rect; set => m_Rect = value; }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                    if (o is Camera c && c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        float Aspect => (float)Screen.width / Screen.height;
        float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>
        /// Unity honours orthographic cameras and the camera's rect here; this stub always projects
        /// in perspective over the whole screen's size and aspect, and divides a point at depth
        /// near zero by 1e-6 instead.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float d = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
            float nx = v.x / (d * TanHalfFov * Aspect), ny = v.y / (d * TanHalfFov);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalfFov * Aspect, ny * TanHalfFov, 1f));
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Shader : Object
    {
        internal Shader(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode;

        internal Texture(string name) { this.name = name; }
    }

    public enum TextureWrapMode { Repeat }

    public class RenderTexture : Texture
    {
        internal RenderTexture(string name) : base(name) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Shader shader;
        internal readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            shader = source.shader;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };

        public void SetFloat(string propertyName, float value) => m_Properties[propertyName] = value;
        public void SetTexture(string propertyName, Texture value) => m_Properties[propertyName] = value;
        public void SetTextureOffset(string propertyName, Vector2 value) => m_Properties[propertyName + "_ST"] = value;
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[1];
        [SerializeField] bool m_Enabled = true;
        bool m_Instanced;
        public int sortingOrder;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
        }

        /// <summary>The renderer's own copy of its materials, made on first use.</summary>
        public Material material => materials.Length > 0 ? m_Materials[0] : null;

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    m_Instanced = true;
                }
                return m_Materials;
            }
        }

        public bool isVisible => Visibility.IsVisible(this);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleRenderer : Renderer { }

    public class ParticleEmitter : Component { }

    public sealed class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !sharedMesh.name.EndsWith(" Instance"))
                    sharedMesh = new Mesh { name = sharedMesh.name + " Instance", uv = (Vector2[])sharedMesh.uv.Clone() };
                return sharedMesh;
            }
        }
    }

    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text;

        public TextAsset(string text) { m_Text = text; }

        public override string ToString() => m_Text;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string stateName) => m_Name == stateName;
    }

    /// <summary>Keeps the name of the state it is in; Play, CrossFade and SetTrigger move it to
    /// the state of that name (the scenes name a trigger after its target state).</summary>
    public class Animator : Behaviour
    {
        public string defaultState = "Idle";
        string m_State;
        public readonly List<string> History = new List<string>();

        string State => m_State ?? defaultState;

        void Go(string state)
        {
            m_State = state;
            History.Add(state);
        }

        /// <summary>
        /// Unity applies Play and CrossFade on the animator's next update and blends a cross-fade
        /// over transitionDuration; here the state changes at once, and layer, normalizedTime and
        /// the duration are ignored.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => Go(stateName);
        public void CrossFade(string stateName, float transitionDuration) => Go(stateName);
        public void SetTrigger(string name) => Go(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = State };
    }

    public enum AudioRolloffMode { Linear }

    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length => m_Length;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays for its clip's length (or until stopped when looping); what it played is
    /// kept in History.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spread, minDistance = 1f, maxDistance = 500f, spatialBlend;
        public AudioRolloffMode rolloffMode;
        double m_EndsAt = -1;
        public readonly List<string> History = new List<string>();

        public bool isPlaying => m_EndsAt >= 0 && (double.IsPositiveInfinity(m_EndsAt) || Time.s_Unscaled < m_EndsAt);

        public void Play()
        {
            if (clip == null) return;
            History.Add(clip.name);
            m_EndsAt = loop ? double.PositiveInfinity : Time.s_Unscaled + clip.length;
        }

        public void Stop() => m_EndsAt = -1;

        /// <summary>
        /// Unity plays the clip at the source volume times volumeScale; this stub ignores
        /// volumeScale and only records the clip's name.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) History.Add(oneShot.name);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        internal object m_Box;
        internal int m_BoxVersion = -1;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    /// <summary>Collides as an upright box of radius and height.</summary>
    public sealed class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
    }

    public sealed class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }
}

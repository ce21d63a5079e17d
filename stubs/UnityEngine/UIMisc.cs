// Stand-in for Unity's rendering, animation, audio and platform types that hold data only
// (Animator, Camera, RenderTexture, Material, Mesh, renderers, Rigidbody, AudioSource,
// AudioClip, platform enums) and for UnityEngine.U2D.SpriteAtlas (a component of an atlas view).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    /// <summary>No animation runs.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private RenderTexture m_TargetTexture;

        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        /// <summary>
        /// Nothing is drawn into targetTexture here, whereas Unity renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    /// <summary>Nothing is drawn.</summary>
    public class Material : Object
    {
        internal Material() { }

        /// <summary>
        /// This copy keeps only the name; Unity's copy constructor also copies the shader and every
        /// property value, color included.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
        }

        public Color color { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        [SerializeField] private bool m_UseGravity = true;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
    }

    public class AudioClip : Object { }

    /// <summary>No sound device: a clip plays until `Stop`.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [NonSerialized] private bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return m_Playing && enabled && gameObject.activeInHierarchy; } }

        public void Play()
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            m_Playing = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
            }
        }

        public void Stop() { m_Playing = false; }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Component on an atlas view: its sprites are the images under `folder`.</summary>
    public class SpriteAtlas : Component
    {
        public string folder;

        /// <summary>
        /// This stub loads the sprite from Resources under folder. In Unity, SpriteAtlas is an
        /// asset rather than a component, and GetSprite returns a clone of the packed sprite.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return Resources.Load<Sprite>(folder + "/" + name);
        }
    }
}

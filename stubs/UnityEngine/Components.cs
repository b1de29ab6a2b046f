// Stand-in for Unity's assets and plain components: sprites, materials, renderers, camera, light,
// skybox, text mesh, audio, particles and the IMGUI calls. They keep the state the scripts set;
// audio plays for its clip's length and particles live for their lifetime, in game time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset = Vector2.zero;

        public Material()
        {
        }

        /// <summary>
        /// Only name, colour and main texture scale and offset are copied, unlike Unity, whose copy
        /// constructor takes the shader and every property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        private bool _instanced;

        public Material material
        {
            get
            {
                if (!_instanced && m_Material != null)
                {
                    m_Material = new Material(m_Material);
                    _instanced = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                _instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        private float _endTime = float.MinValue;
        private float _pausedLeft = -1;

        public bool isPlaying
        {
            get { return _pausedLeft < 0 && (loop || Time.time < _endTime); }
        }

        /// <summary>
        /// Unity's Play restarts the clip from its start; here it goes through PlayOneShot, so the
        /// source keeps whichever end time is later.
        /// </summary>
        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clipToPlay)
        {
            if (clipToPlay == null)
            {
                return;
            }
            _pausedLeft = -1;
            _endTime = Mathf.Max(_endTime, Time.time + clipToPlay.length);
        }

        public void Stop()
        {
            _pausedLeft = -1;
            _endTime = float.MinValue;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                _pausedLeft = _endTime - Time.time;
            }
        }

        public void UnPause()
        {
            if (_pausedLeft >= 0)
            {
                _endTime = Time.time + _pausedLeft;
                _pausedLeft = -1;
            }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 1f;
        [SerializeField] private float m_StartLifetime = 1f;
        [SerializeField] private float m_StartSize = 1f;
        [SerializeField] private float m_StartSpeed = 1f;
        private float _startTime = float.MinValue;

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float startSizeMultiplier
            {
                get { return _system.m_StartSize; }
                set { _system.m_StartSize = value; }
            }

            public float startSpeedMultiplier
            {
                get { return _system.m_StartSpeed; }
                set { _system.m_StartSpeed = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return _system.m_StartLifetime; }
                set { _system.m_StartLifetime = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            _startTime = Time.time;
        }

        /// <summary>
        /// An empty body: Unity's Clear removes all live particles, but here IsAlive still goes by
        /// the last Play time, duration and lifetime.
        /// </summary>
        public void Clear()
        {
        }

        public bool IsAlive()
        {
            return Time.time < _startTime + m_Duration + m_StartLifetime;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color contentColor = Color.white;
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>Immediate-mode layout: what is drawn goes to Host.Gui, a press comes from Host.Click.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// The width is ignored and the option carries no size, unlike Unity's.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Host.Gui.Add(text);
        }

        /// <summary>
        /// Returns the text unchanged because nothing is typed here; Unity returns what the user
        /// edited.
        /// </summary>
        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            Host.Gui.Add(text);
            return text;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Host.Gui.Add(text);
            bool pressed = Host.GuiClick == text;
            if (pressed)
            {
                Host.GuiClick = null;
            }
            return pressed;
        }
    }
}

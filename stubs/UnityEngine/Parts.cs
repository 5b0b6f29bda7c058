// Stand-in for Unity's plain engine parts: Canvas, AudioSource/AudioClip, Sprite, Texture/Texture2D,
// Material, Renderer/MeshRenderer/TrailRenderer, Animator (bool parameters and timed clip events; no
// animation is played), ParticleSystem, and WWW (file: URLs only). Nothing is drawn or heard; each
// keeps the state the game reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>The root of a UI; only a marker here.</summary>
    public class Canvas : Behaviour { }

    // ---- Assets -------------------------------------------------------------------------------

    public class AudioClip : Object
    {
        float _length;

        /// <summary>Host side: a clip with a name and a length in seconds.</summary>
        public AudioClip(string name, float length = 1f) { this.name = name; _length = length; }

        public float length { get { return _length; } }
    }

    public class Texture : Object
    {
        int _width, _height;

        protected Texture(int width, int height) { _width = width; _height = height; }

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    /// <summary>A blank picture of a given size (no pixels are kept).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { name = ""; }
    }

    public class Sprite : Object
    {
        Rect _rect;

        Sprite(string name, Rect rect) { this.name = name; _rect = rect; }

        public Rect rect { get { return _rect; } }

        /// <summary>Host side: a sprite of the given size (what Image.SetNativeSize uses).</summary>
        public static Sprite Create(string name, float width, float height)
        {
            return new Sprite(name, new Rect(0f, 0f, width, height));
        }

        /// <summary>A sprite showing the given part of a texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture != null ? texture.name : "", rect);
        }
    }

    public class Material : Object
    {
        /// <summary>Host side: a material with a name.</summary>
        public Material(string name) { this.name = name; }
    }

    // ---- Renderers ----------------------------------------------------------------------------

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;

        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The ball's trail; the game only holds a reference to it.</summary>
    public class TrailRenderer : Renderer { }

    // ---- Audio --------------------------------------------------------------------------------

    /// <summary>
    /// Plays clips as state: Play starts the clip (a looping one plays until Stop, another for its
    /// length in unscaled time); a one-shot also counts as playing for its clip's length. Pause
    /// holds playback, Stop ends it and every one-shot, and disabling the source stops it too.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;

        bool playing, paused;
        float playedTime;        // unscaled seconds the clip has played
        float oneShotLeft;       // unscaled seconds until the longest running one-shot ends

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying { get { return (playing && !paused) || oneShotLeft > 0f; } }

        public void Play()
        {
            if (m_Clip == null) { playing = false; return; }
            playing = true;
            paused = false;
            playedTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            playedTime = 0f;
            oneShotLeft = 0f;
        }

        public void Pause() { if (playing) paused = true; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            oneShotLeft = Math.Max(oneShotLeft, clip.length);
        }

        void Update()
        {
            float dt = Time.unscaledDeltaTime;
            if (oneShotLeft > 0f) oneShotLeft = Math.Max(0f, oneShotLeft - dt);
            if (!playing || paused) return;
            playedTime += dt;
            if (!m_Loop && (m_Clip == null || playedTime >= m_Clip.length)) { playing = false; playedTime = 0f; }
        }

        void OnDisable() { Stop(); }
    }

    // ---- Animator -----------------------------------------------------------------------------

    /// <summary>An animator controller asset; the stand-in runs no state machine from it.</summary>
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return name == stateName; }
    }

    /// <summary>
    /// Keeps bool parameters and sends the clip events the host gives it: each event (a time and a
    /// method name) is sent once with gameObject.SendMessage that many seconds (scaled time) after
    /// the Animator is enabled; every enable starts them over. No controller unless one is set.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipEvent
        {
            public float time;
            public string method;
        }

        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] List<ClipEvent> m_ClipEvents = new List<ClipEvent>();

        /// <summary>Host side: the name of the state layer 0 is in (nothing changes it by itself).</summary>
        public string stateName = "";

        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        float sinceEnabled;
        readonly List<int> sent = new List<int>();   // indexes of the events sent since the last enable

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        /// <summary>A number standing for a parameter or state name (the same name gives the same number).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }

        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateName); }

        /// <summary>Host side: send <paramref name="method"/> to this object <paramref name="time"/> seconds after each enable.</summary>
        public void AddClipEvent(float time, string method)
        {
            m_ClipEvents.Add(new ClipEvent { time = time, method = method });
        }

        void OnEnable()
        {
            sinceEnabled = 0f;
            sent.Clear();
        }

        void Update()
        {
            sinceEnabled += Time.deltaTime;
            for (int i = 0; i < m_ClipEvents.Count; i++)
            {
                if (sent.Contains(i) || m_ClipEvents[i].time > sinceEnabled) continue;
                sent.Add(i);
                gameObject.SendMessage(m_ClipEvents[i].method);
                if (!isActiveAndEnabled) return;   // the receiver hid this object; the rest wait for the next enable
            }
        }
    }

    // ---- ParticleSystem -----------------------------------------------------------------------

    /// <summary>An effect that is either playing or not; it plays until Stop.</summary>
    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        /// <summary>A view of the system's main settings; writing through it changes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        bool playing;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    // ---- WWW ----------------------------------------------------------------------------------

    /// <summary>
    /// A download that finishes at once: a file: URL reads the file (its texture is a blank
    /// Texture2D, sized from a PNG header when the file is one); any other URL fails, as there is
    /// no network here. Yielded in a coroutine, it is a nested routine that has already ended.
    /// </summary>
    public class WWW : IEnumerator
    {
        readonly byte[] _bytes = new byte[0];
        readonly string _error;

        public WWW(string url)
        {
            if (url == null || !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                _error = "no network: " + url;
                return;
            }
            try { _bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
            catch (Exception e) { _error = "cannot read " + url + ": " + e.Message; }
        }

        /// <summary>Null when the download worked, else what went wrong.</summary>
        public string error { get { return _error; } }

        public Texture2D texture
        {
            get
            {
                int w = 0, h = 0;
                byte[] b = _bytes;
                // A PNG keeps its size big-endian at bytes 16..23 (after the signature and IHDR header).
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
                {
                    w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                }
                return new Texture2D(w, h);
            }
        }

        // As a coroutine step: already done, so the caller goes on.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }
    }
}

// Stand-in for the Unity engine (not on these machines): audio, animation, renderers, materials,
// sprites, textures, particles, the orthographic camera and immediate-mode GUI. Nothing is drawn or
// heard: each holds its state (playing, muted, volume, clip, animation, sprite, texture, colour) so a
// job's result can be read, and GUI.Button answers the host's click.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder: only its name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip PlayOneShot was given, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        internal override void CopyFrom(Component source)
        {
            AudioSource s = (AudioSource)source;
            clip = s.clip; volume = s.volume; mute = s.mute; loop = s.loop; playOnAwake = s.playOnAwake;
        }

        public void Play() { isPlaying = clip != null; }
        /// <summary>The delay is in samples; silent clips make it moot.</summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { oneShots.Add(oneShot); }
    }

    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationState
    {
        public bool enabled;
        public float time;
        /// <summary>Seconds a play lasts; the host may set it.</summary>
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<string> queued = new Queue<string>();
        /// <summary>The clip played last.</summary>
        public string current { get; private set; }

        internal override void CopyFrom(Component source)
        {
            states = ((Animation)source).states.ToDictionary(s => s.Key, s => new AnimationState { length = s.Value.length });
        }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play(string name)
        {
            foreach (AnimationState s in states.Values) s.enabled = false;
            queued.Clear();
            AnimationState state = this[name];
            state.enabled = true;
            state.time = 0;
            current = name;
            return true;
        }

        public void PlayQueued(string name, QueueMode mode)
        {
            if (mode == QueueMode.PlayNow || !states.Values.Any(s => s.enabled)) Play(name);
            else queued.Enqueue(name);
        }

        internal static void Advance(float dt)
        {
            foreach (Animation a in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList())
            {
                foreach (AnimationState s in a.states.Values.Where(s => s.enabled).ToList())
                {
                    s.time += dt;
                    if (s.time < s.length) continue;
                    s.enabled = false;
                    if (a.queued.Count > 0) { string next = a.queued.Dequeue(); a[next].enabled = true; a[next].time = 0; a.current = next; }
                }
            }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    /// <summary>A blank placeholder of the given size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Color color = Color.white;
        public Material() { }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    /// <summary>A blank placeholder of a size in world units, pivot in the middle.</summary>
    public class Sprite : Object
    {
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }
        public Bounds bounds { get; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial = new Material();
        bool instanced;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            instanced = false;
        }

        /// <summary>Reading it gives this renderer its own copy, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Orthographic: the view is orthographicSize high above and below the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / pixelHeight - 0.5f) * 2f * orthographicSize,
                               c.z + p.z);
        }
    }

    public class GUIStyle
    {
        public string name = "";
        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
    }

    public class GUISkin : Object { }

    /// <summary>Declared by the scripts, never used.</summary>
    public class GUITexture : Behaviour { }

    /// <summary>Immediate-mode GUI: nothing is drawn; a button is pressed when the host clicked inside it this frame.</summary>
    public static class GUI
    {
        static Vector2? click;
        static readonly List<Texture> drawing = new List<Texture>();
        /// <summary>The images GUI.Label drew in the last frame, so the host can read what was shown.</summary>
        public static Texture[] shown = new Texture[0];
        public static GUISkin skin;
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static int depth;

        /// <summary>The host's side: a click at this point (GUI coordinates, top left 0,0) in the coming frame.</summary>
        public static void Click(float x, float y) { click = new Vector2(x, y); }
        internal static void Reset() { click = null; shown = drawing.ToArray(); drawing.Clear(); }

        public static void Label(Rect position, Texture image) { drawing.Add(image); }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text, GUIStyle style) => click.HasValue && position.Contains(click.Value);
    }
}

// Stand-in for the Unity engine's built-in components and assets that the scripts use (Camera, Canvas,
// RectTransformUtility, Animator, AudioSource, AudioClip, Sprite, ParticleSystem, Renderer, SpriteRenderer,
// the 2D physics components) and its script attributes. Nothing is drawn, played aloud or simulated:
// sounds are recorded, animator clips come from the scene (Engine.Clip), bodies keep their values and
// contacts come from the host (Engine.Contact).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them in its min and max
    /// fields for the Inspector to clamp against.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The type is dropped, so adding a component here adds nothing else; in Unity, adding a
    /// component that carries this attribute also adds the required component when the object lacks
    /// it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public struct Rect
    {
        public float width;
        public float height;
        /// <summary>
        /// The x and y arguments are dropped, unlike Unity's Rect, which keeps its position; only
        /// width, height and size exist here.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
        public Vector2 size { get { return new Vector2(width, height); } }
    }

    public class Sprite : Object
    {
        public Rect rect;
        /// <summary>
        /// Unity's Sprite has no public constructor (sprites come from import or Sprite.Create);
        /// here one is made from a name and a size, 100 by 100 by default.
        /// </summary>
        public Sprite(string name, float width = 100, float height = 100) { _name = name; rect = new Rect(0, 0, width, height); }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { _name = name; }
    }

    public class AudioSource : Behaviour
    {
        // Recorded, not heard.
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Runtime.Played.Add(clip == null ? "(none)" : clip.name); }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public struct ParticleSystemMinMaxGradient
    {
        public Color color;
        public static implicit operator ParticleSystemMinMaxGradient(Color c) { return new ParticleSystemMinMaxGradient { color = c }; }
    }

    public class ParticleSystem : Component
    {
        internal Color _startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public ParticleSystemMinMaxGradient startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value.color; }
            }
        }
    }

    // Orthographic only, looking down -z with no turn.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Always read from the screen size, for example 1920 by 1080 gives about 1.78; Unity's
        /// aspect can also be set by a script, which this property has no setter for.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Runtime.FindAll<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3((p.x - c.x) / w * Screen.width + Screen.width / 2f, (p.y - c.y) / h * Screen.height + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3((s.x - Screen.width / 2f) / Screen.width * w + c.x, (s.y - Screen.height / 2f) / Screen.height * h + c.y, s.z + c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // Without a camera the screen is the world (an overlay canvas).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    internal sealed class AnimClip
    {
        public string Param;
        public int Value;
        public string Trigger;
        public float Length;
        public string[] Events;
    }

    // Parameters as Unity keeps them; what a controller asset would hold comes from Engine.Clip: a clip
    // starts on activation, on a parameter value or on a trigger, and sends its events when it ends.
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        internal List<AnimClip> _clips = new List<AnimClip>();
        internal Dictionary<string, int> _ints = new Dictionary<string, int>();
        internal List<string> _triggers = new List<string>();
        internal AnimClip _current;
        internal float _time;
        internal bool _ended;

        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { if (!_triggers.Contains(name)) _triggers.Add(name); }

        internal void Restart()
        {
            _ints.Clear();
            _triggers.Clear();
            Play(_clips.Find(c => c.Param == null && c.Trigger == null));
        }

        void Play(AnimClip clip)
        {
            _current = clip;
            _time = 0;
            _ended = false;
        }

        internal void Tick()
        {
            foreach (AnimClip clip in _clips)
            {
                if (clip.Trigger != null && _triggers.Remove(clip.Trigger)) { Play(clip); break; }
                if (clip.Param != null && GetInteger(clip.Param) == clip.Value && _current != clip) { Play(clip); break; }
            }
            if (_current == null || _ended) return;
            _time += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (_time < _current.Length - 1e-5f) return;
            _ended = true;
            foreach (string e in _current.Events) Runtime.SendMessage(gameObject, e, null);
        }
    }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public bool simulated = true;
        public float mass = 1;
        public float gravityScale = 1;
        public CollisionDetectionMode2D collisionDetectionMode;

        // A force acts over one physics step.
        public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    // The 3D collision the cup declares a handler for; no 3D contact is ever reported.
    public class Collision { }
}

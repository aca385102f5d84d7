// Stand-in for the Unity engine (not Unity itself): only the members that the game's scripts call, behaving
// as Unity's do, plus the host-only calls of Engine that example/ uses to build scenes and run frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> dying = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        internal static string pending, scene;

        public static void Register(string scene, Action builder) => builders[scene] = builder;

        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name) { prefab = true };
            objects.Remove(prefab);
            return prefab;
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy && !o.hidden).ToList();

        public static void Reset()
        {
            pending = null;
            dying.Clear();
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList())
                Kill(o);
        }

        /// <summary>
        /// A frame here only loads a pending scene, runs Start and Update, and then removes
        /// destroyed objects. Unlike Unity, there is no OnEnable, LateUpdate or FixedUpdate step,
        /// and a Start returning IEnumerator is called without running as a coroutine.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            if (pending != null)
                Load();
            foreach (var m in Behaviours())
                if (!m.started && Running(m)) {
                    m.started = true;
                    Call(m, "Start");
                }
            foreach (var m in Behaviours())
                if (m.started && Running(m))
                    Call(m, "Update");
            foreach (var o in dying.ToList())
                Kill(o);
            dying.Clear();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Running(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        static void Load()
        {
            var name = pending;
            pending = null;
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Kill(o);
            scene = name;
            int first = objects.Count;
            building = true;
            try {
                builders[name]();
            } finally {
                building = false;
            }
            AwakeFrom(first);
            SceneManagement.SceneManager.Loaded();
        }

        internal static bool Live(GameObject o) => !building && !o.Root.prefab && !o.destroyed;

        internal static void AwakeFrom(int first)
        {
            for (int i = first, end = objects.Count; i < end; i++)
                foreach (var m in objects[i].components.OfType<MonoBehaviour>().ToList())
                    Call(m, "Awake");
        }

        internal static void Destroy(GameObject o) => dying.Add(o);

        static void Kill(GameObject o)
        {
            if (o.destroyed)
                return;
            foreach (var child in o.transform.children.ToList())
                Kill(child.gameObject);
            foreach (var m in o.components.OfType<MonoBehaviour>().ToList())
                Call(m, "OnDestroy");
            o.transform.parent?.children.Remove(o.transform);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            objects.Remove(o);
        }

        internal static void Call(MonoBehaviour m, string name)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try {
                method?.Invoke(m, null);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The rotation argument is ignored here; Unity gives the clone that world rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) =>
            Clone(original, parent, position);

        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent, null);

        static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            int first = Engine.objects.Count;
            var clone = original.Clone(parent);
            clone.name = original.name + "(Clone)";
            if (position != null)
                clone.transform.position = position.Value;
            if (Engine.Live(clone))
                Engine.AwakeFrom(first);
            return clone;
        }

        public static void Destroy(GameObject obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept, hidden;
        bool _active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new RectTransform());
            Engine.objects.Add(this);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only flips the flag; Unity also runs OnEnable or OnDisable, and runs Awake the first
        /// time an inactive object is activated.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            if (transform is T t)
                return t;
            var component = Attach(new T());
            // Awake runs here even on an inactive object, while Unity waits until the object is
            // active.
            if (component is MonoBehaviour m && Engine.Live(this))
                Engine.Call(m, "Awake");
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { _active = _active };
            ((RectTransform)clone.transform).CopyFrom((RectTransform)transform, parent);
            foreach (var c in components.Where(c => !(c is Transform)))
                clone.Attach(c.Copy());
            foreach (var child in transform.children.ToList())
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour m)
                m.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _position, _angles;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// The world position adds the parents' positions only. Unity also applies parent rotation
        /// and scale, so the two agree only while every ancestor is unrotated and unscaled.
        /// </summary>
        public Vector3 position {
            get => _parent == null ? _position : _parent.position + _position;
            set => _position = _parent == null ? value : value - _parent.position;
        }

        public Vector3 localEulerAngles {
            get => Wrap(_angles);
            set => _angles = value;
        }

        /// <summary>
        /// Adds parent angles per axis, which matches Unity only for rotation about a single axis
        /// such as z.
        /// </summary>
        public Vector3 eulerAngles {
            get => Wrap(_parent == null ? _angles : _parent.eulerAngles + _angles);
            set => _angles = _parent == null ? value : value - _parent.eulerAngles;
        }

        static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        static float Wrap(float a) => (a % 360f + 360f) % 360f;

        public Transform parent {
            get => _parent;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps world position and angles like Unity's SetParent, but leaves localScale unchanged,
        /// where Unity adjusts it to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent)
        {
            var world = position;
            var angles = eulerAngles;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            position = world;
            eulerAngles = angles;
            if (gameObject.Root.prefab)
                Engine.objects.Remove(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null)
                    return null;
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Min(index, _parent.children.Count), this);
        }

        internal void CopyFrom(Transform original, Transform parent)
        {
            _position = original._position;
            _angles = original._angles;
            localScale = original.localScale;
            _parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        internal void CopyFrom(RectTransform original, Transform parent)
        {
            sizeDelta = original.sizeDelta;
            base.CopyFrom(original, parent);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Compares exactly; Unity's Color == allows a tiny tolerance, so nearly equal colours that
        /// match in Unity differ here.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object other) => other is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// Returns a fixed size instead of the device's screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Prints the link instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "colour-circle")).FullName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only prints and sets isPlaying, which stays true until Stop or Pause. In Unity it clears
        /// when a non-looping clip ends, and nothing here plays on awake despite playOnAwake.
        /// </summary>
        public void Play() => Print("play", true);
        public void Stop() => Print("stop", false);
        public void Pause() => Print("pause", false);

        void Print(string what, bool playing)
        {
            isPlaying = playing;
            Console.WriteLine("audio: " + what + " " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public class ColorOverLifetimeModule
        {
            public Gradient color;
        }

        public ColorOverLifetimeModule colorOverLifetime { get; } = new ColorOverLifetimeModule();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag; no particles are emitted.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystemRenderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName;
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Coroutine
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Stored unclamped here; Unity clamps fillAmount to 0–1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        public Graphic targetGraphic;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, disabledSprite;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// An unregistered name throws on the next frame, where Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}

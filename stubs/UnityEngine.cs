// Stand-in for the Unity engine's scripting API: only the members that the scripts in src/ call, and what the
// host in example/ needs to build scenes and drive them. Not the engine: Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool dead;

        static bool Alive(Object o) => (object)o != null && !o.dead;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Instantiate(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent);

        /// <summary>
        /// Copies the object with its children and components, keeping its local offset under the parent. References to
        /// objects inside the copied tree point at their copies; references to assets stay.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy((GameObject)original, map);
            foreach (var o in map.Values)
            {
                Remap(o, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            Engine.objects.AddRange(copy.Tree());
            Engine.Awake();
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map)
        {
            var copy = (GameObject)g.MemberwiseClone();
            map[g] = copy;
            copy.keep = false;
            copy.components = g.components.Select(c =>
            {
                var n = (Component)c.MemberwiseClone();
                if (n is Behaviour b)
                {
                    b.awake = b.started = false;
                }
                return (Component)(map[c] = n);
            }).ToList();
            ((Transform)map[g.transform]).children = g.transform.children.Select(t =>
            {
                Copy(t.gameObject, map);
                return (Transform)map[t];
            }).ToList();
            return copy;
        }

        static void Remap(object o, Dictionary<object, object> map)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    if (v is Object && map.TryGetValue(v, out var n))
                    {
                        f.SetValue(o, n);
                    }
                    else if (v is Object[] a)
                    {
                        var b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++)
                        {
                            if (b[i] is Object e && map.TryGetValue(e, out var m)) b[i] = (Object)m;
                        }
                        f.SetValue(o, b);
                    }
                }
            }
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.realtimeSinceStartup + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool keep;
        public List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                foreach (var b in Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList())
                {
                    if (b.awake && b.enabled) Engine.Send(b, "OnEnable");
                }
            }
        }

        public IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awake, started;

        /// <summary>Turning a behaviour on sends OnEnable when its object is active in a loaded scene.</summary>
        public bool enabled
        {
            get => on;
            set
            {
                bool was = on;
                on = value;
                if (value && !was && awake && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parent != null ? parent.position + localPosition : localPosition;
            set => localPosition = parent != null ? value - parent.position : value;
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        /// <summary>Turns the direction spherically and changes the length linearly, t clamped to 0..1.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float ma = a.magnitude, mb = b.magnitude;
            var ua = a * (1 / ma);
            var ub = b * (1 / mb);
            double angle = Math.Acos(Math.Clamp(ua.x * ub.x + ua.y * ub.y + ua.z * ub.z, -1, 1));
            if (ma == 0 || mb == 0 || angle < 1e-4)
            {
                return a + (b - a) * t;
            }
            var dir = ua * (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle)) + ub * (float)(Math.Sin(t * angle) / Math.Sin(angle));
            return dir * (ma + (mb - ma) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Time
    {
        public static float realtimeSinceStartup => Engine.time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Integer preferences, saved at once to PlayerPrefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reload() => prefs = null;
    }

    /// <summary>Assets that the host registers by path. They are no scene objects.</summary>
    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject g)
            {
                var tree = g.Tree().ToList();
                Engine.objects.RemoveAll(tree.Contains);
            }
        }

        public static Object Load(string path) => assets.TryGetValue(path, out var a) ? a : null;
        public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsInstanceOfType(Load(path)) ? Load(path) : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets the pointer and the key; a press and a key count as down only in their first frame.</summary>
    public static class Input
    {
        public static bool held;
        internal static bool heldBefore;
        public static Vector3 mousePosition;
        public static KeyCode key;

        public static bool GetMouseButtonDown(int button) => held && !heldBefore;
        public static bool GetMouseButton(int button) => held;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    /// <summary>Orthographic, looking along +z.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    /// <summary>An axis-aligned box of the host's size around its object; 2D boxes ignore z.</summary>
    public class ColliderBase : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(ColliderBase other)
        {
            for (int i = 0; i < (this is Collider2D ? 2 : 3); i++)
            {
                if (Math.Abs(transform.position[i] - other.transform.position[i]) * 2 >= size[i] + other.size[i]) return false;
            }
            return true;
        }
    }

    public class Collider : ColliderBase { }

    public class Collider2D : ColliderBase { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Engine.Colliders<Collider>())
            {
                float near = 0, far = best;
                for (int i = 0; i < 3; i++)
                {
                    float low = c.transform.position[i] - c.size[i] / 2, high = low + c.size[i];
                    if (direction[i] == 0)
                    {
                        if (origin[i] < low || origin[i] > high) far = -1;
                        continue;
                    }
                    float a = (low - origin[i]) / direction[i], b = (high - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near <= far)
                {
                    best = near;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Keeps the last value of each parameter and counts the triggers.</summary>
    public class Animator : Component
    {
        public Dictionary<string, int> values = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = values.GetValueOrDefault(name) + 1;
    }

    /// <summary>Keeps its state and prints a line for each clip that it plays.</summary>
    public class AudioSource : Component
    {
        public bool mute, loop;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Say("plays", clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Say("plays once", c);
        void Say(string what, AudioClip c) => Debug.Log(gameObject.name + " " + what + " " + c?.name + (mute ? " (muted)" : ""));
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static void LoadSceneAsync(string sceneName) => Engine.pending = sceneName;
    }
}

// Stand-in for the Unity engine: not Unity, no rendering, no physics. Only what the game's scripts
// and the example call, with Unity's meaning, plus a frame loop of its own (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in's scene and frame loop: what the engine does between the scripts' calls.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(IEnumerator e, int frame, double at)> routines = new List<(IEnumerator, int, double)>();
        static int frame;
        static double now;
        /// <summary>Host actions (URLs opened, quit, scenes loaded, sounds played), a line each.</summary>
        public static List<string> host = new List<string>();

        /// <summary>Replaces the objects of the scene before.</summary>
        public static void NewScene() { objects.Clear(); routines.Clear(); host.Clear(); }

        internal static void Host(string line) { Console.WriteLine(line); host.Add(line); }

        internal static void StartCoroutine(IEnumerator e)
        {
            if (e.MoveNext()) routines.Add((e, frame, now + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            MonoBehaviour[] live = Live();
            foreach (MonoBehaviour b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in live) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (r.frame < frame && r.at <= now + 1e-4) { routines.Remove(r); StartCoroutine(r.e); }
            foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate");
            Input.down.Clear();
        }

        public static void Run(float seconds) { for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame(); }

        static MonoBehaviour[] Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

        internal static void Call(object o, string name) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(o, null);
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// Components on inactive objects and disabled components are found too in this stub,
        /// unlike Unity, which skips inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            // Awake runs at once even on an inactive object in this stub; Unity waits until the
            // object becomes active.
            Engine.Call(c, "Awake");
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        List<Transform> children = new List<Transform>();
        Vector3 pos;

        public Transform parent { get; private set; }
        public Vector3 localEulerAngles { get; set; }

        /// <summary>World position; the children follow their parent.</summary>
        public Vector3 position
        {
            get => pos;
            // Only position reaches the children; rotating a parent leaves its children unturned
            // in this stub, unlike Unity.
            set { Vector3 by = value - pos; pos = value; foreach (Transform c in children) c.position += by; }
        }

        public void SetParent(Transform p) { parent?.children.Remove(this); parent = p; p?.children.Add(this); }
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Moves along the object's own axes (Unity's rotation order: z, then x, then y).</summary>
        public void Translate(Vector3 v)
        {
            Vector3 a = localEulerAngles * (float)(Math.PI / 180);
            v = new Vector3(v.x * Cos(a.z) - v.y * Sin(a.z), v.x * Sin(a.z) + v.y * Cos(a.z), v.z);
            v = new Vector3(v.x, v.y * Cos(a.x) - v.z * Sin(a.x), v.y * Sin(a.x) + v.z * Cos(a.x));
            position += new Vector3(v.x * Cos(a.y) + v.z * Sin(a.y), v.y, v.z * Cos(a.y) - v.x * Sin(a.y));
        }

        /// <summary>Turns the object's forward axis (z) toward the target.</summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double deg = 180 / Math.PI;
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * deg), (float)(Math.Atan2(d.x, d.z) * deg), 0);
        }

        static float Cos(float a) => (float)Math.Cos(a);
        static float Sin(float a) => (float)Math.Sin(a);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public static class Random
    {
        static System.Random r = new System.Random();
        public static int Range(int min, int max) => r.Next(min, max);
        public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds here; in Unity it varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in the file named by path, read at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        /// <summary>Setting it starts over from that file, as a new run would.</summary>
        public static string path { get => file; set { file = value; prefs = null; } }

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static string identifier = "com.example.racing";
        public static void OpenURL(string url) => Engine.Host("OpenURL " + url);
        /// <summary>
        /// This only logs the line; Unity quits the player.
        /// </summary>
        public static void Quit() => Engine.Host("Quit");
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first Camera found is returned regardless of its tag, unlike Unity, which returns
        /// the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public void Play() { if (volume > 0) Engine.Host("Play " + clip.name + (loop ? " (loop)" : "")); }
        public void PlayOneShot(AudioClip c) { if (volume > 0) Engine.Host("Play " + c.name); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; }
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Both overloads only log the line; Unity loads the scene and replaces the current one.
        /// </summary>
        public static void LoadScene(int index) => Engine.Host("LoadScene " + index);
        public static void LoadScene(string name) => Engine.Host("LoadScene " + name);
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        /// <summary>The height of the flat NavMesh, set by the scene.</summary>
        public static float navMeshHeight;
        public Vector3 destination;

        /// <summary>Enabling the agent puts its object back on the NavMesh.</summary>
        public override bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; if (value) transform.position = new Vector3(transform.position.x, navMeshHeight, transform.position.z); }
        }

        /// <summary>
        /// Only the destination is stored; the agent never moves toward it in this stub, unlike
        /// Unity.
        /// </summary>
        public void SetDestination(Vector3 target) => destination = target;
    }
}

// Stand-in for the Unity engine: the part of its API that the game's scripts call, doing the real
// work on plain .NET. The frame loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive when another level
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
        /// <summary>
        /// Only GameObject prefabs can be cloned here, since the prefab is cast to GameObject,
        /// while Unity's Instantiate also clones components and other objects.
        /// </summary>
        public static T Instantiate<T>(T prefab) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)prefab);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Engine.Attach(this, typeof(Transform));
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            Engine.Activation(this, was);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Engine.Attach(this, typeof(T));
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                bool was = gameObject.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Engine.Activation(gameObject, was);
            }
        }

        public Transform FindChild(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public object StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));

        public object StartCoroutine(IEnumerator routine)
        {
            var co = new Engine.Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            if (!co.over) Engine.coroutines.Add(co);
            return co;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
        public override string ToString() => $"RGBA({r:0.0}, {g:0.0}, {b:0.0}, {a:0.0})";
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
    }

    public class Renderer : Component
    {
        Material instance;
        public Material material => instance ??= new Material();
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time, realtimeSinceStartup, unscaledDeltaTime;
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public class AsyncOperation
    {
        internal string level;
        internal int doneFrame;
        public bool isDone => Engine.frame >= doneFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        static string dataPath;
        public static string loadedLevelName = "";

        /// <summary>
        /// Settable in this stub so that each test can point it at its own folder, whereas in Unity
        /// this property is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityGame");
            set => dataPath = value;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation { level = levelName, doneFrame = Engine.frame + 1 };
            Engine.loads.Add(op);
            return op;
        }

        public static void Quit()
        {
            foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (Component c in go.components.ToArray()) Engine.Call(c, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        internal static void Forget() => prefs = null;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored here: only a .xml file at that path in a Resources folder
        /// beside the program is read, always as a TextAsset, while Unity loads an asset of the
        /// requested type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, where Unity writes to its own log, so tests can capture
        /// messages by swapping Console.Error.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Returns the machine name here, unlike Unity, which derives an id from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }
}

// Stand-in for the Unity engine's player loop, and its host side (not Unity's API): the example and
// the tests run frames, press keys, set axes and reset the world through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int frame;
        internal static bool quit;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public object wait;
            public float until;
            public bool over;
        }

        public static bool HasQuit => quit;

        /// <summary>Live objects, oldest first.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Ceiling(seconds / FrameTime - 0.001); i++) Frame();
        }

        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); loads.Clear();
            frame = 0;
            quit = false;
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = Time.unscaledDeltaTime = 0;
            Input.down.Clear(); Input.up.Clear(); Input.pressed.Clear(); Input.axes.Clear();
            PlayerPrefs.Forget();
            Application.loadedLevelName = "";
            global::UICamera.selectedObject = null;
        }

        public static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.time += FrameTime * Time.timeScale;
            (Input.up, Input.down, Input.pressed) = (Input.down, Input.pressed, new HashSet<KeyCode>());

            foreach (AsyncOperation op in loads.Where(o => o.isDone).ToArray())
            {
                Application.loadedLevelName = op.level;
                loads.Remove(op);
            }

            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour m in behaviours.Where(m => !m.started && Live(m)))
            {
                m.started = true;
                Call(m, "Start", null);
            }
            foreach (MonoBehaviour m in behaviours)
                if (m.started && Live(m)) Call(m, "Update", null);

            foreach (var invoke in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner) Call(invoke.owner, invoke.method, null);
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.over || co.wait is AsyncOperation op && !op.isDone || co.wait is WaitForSeconds && Time.time < co.until) continue;
                Resume(co);
            }
            coroutines.RemoveAll(co => co.over);

            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.isEnabled && m.gameObject.activeInHierarchy;

        internal static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.over = true;
                return;
            }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        /// <summary>Calls a method by name, any visibility, with one argument or none.</summary>
        internal static object Call(object target, string method, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == method && count <= 1)
                        return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, count == 1 ? new[] { value } : null, null);
                }
            return null;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        internal static void Wake(Component c)
        {
            if (c is not MonoBehaviour m) return;
            if (!m.awake)
            {
                m.awake = true;
                Call(m, "Awake", null);
            }
            if (m.isEnabled && !m.destroyed) Call(m, "OnEnable", null);
        }

        internal static void Activation(GameObject go, bool was)
        {
            if (was != go.activeInHierarchy) Spread(go, !was);
        }

        static void Spread(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (on) Wake(c);
                else if (c is MonoBehaviour m && m.isEnabled) Call(m, "OnDisable", null);
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.self) Spread(t.gameObject, on);
        }

        internal static GameObject Clone(GameObject prefab)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(prefab, null, map);
            root.name = prefab.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (root.activeInHierarchy) Spread(root, true);
            return root;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { self = source.self };
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = Attach(go, c.GetType());
            foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Public fields, with references into the prefab's tree pointed at the clone's.</summary>
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)target).isEnabled = b.isEnabled;
            // Only public instance fields are copied, so a private [SerializeField] field keeps
            // its default in the clone and a public [NonSerialized] one is copied, the reverse of
            // Unity's Instantiate, which copies serialized fields only; non-Unity references such
            // as lists are shared with the template here, where Unity gives the clone its own
            // copy.
            foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(source);
                if (value is Object o && map.TryGetValue(o, out Object clone)) value = clone;
                else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                {
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ec)) copy.SetValue(ec, i);
                    value = copy;
                }
                f.SetValue(target, value);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.components.Skip(1).ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.transform.destroyed = go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var component = (Component)obj;
            if (component is MonoBehaviour m)
            {
                if (m.isEnabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable", null);
                if (m.awake) Call(m, "OnDestroy", null);
                coroutines.RemoveAll(co => co.owner == m);
                invokes.RemoveAll(i => i.owner == m);
            }
            component.gameObject.components.Remove(component);
            component.destroyed = true;
        }
    }
}

// A plain stand-in for part of the Unity engine: the frame loop, time, input, random numbers,
// screen, cursor and scene loading. The host (the example or a test) drives it with Engine.Step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        static double fixedTime;

        public static int frameCount { get; private set; }

        /// <summary>
        /// The objects of the scene, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Empties the scene and resets time, input, random numbers, screen, cursor and scenes.
        /// </summary>
        public static void Reset()
        {
            Clear();
            SceneManagement.SceneManager.Reset();
            time = 0;
            fixedTime = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            // Twice, so that no key was held in the frame before either.
            Input.Hold(new KeyCode[0]);
            Input.Hold(new KeyCode[0]);
            Random.InitState(0);
            Screen.SetResolution(1920, 1080, true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>
        /// Runs one frame of 0.02 s with these keys held.
        /// </summary>
        public static void Step(params KeyCode[] held)
        {
            // A load that the host asked for between frames.
            SceneManagement.SceneManager.LoadPending();
            frameCount++;
            time += Time.deltaTime;
            Input.Hold(held);
            foreach (var m in Each<MonoBehaviour>())
            {
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            }
            foreach (var m in Each<MonoBehaviour>())
            {
                if (m.awoken && !m.started && m.enabled) { m.started = true; Call(m, "Start"); }
            }
            // Fixed steps of 0.02 s of scaled time, as many as this frame's time reaches: one a frame
            // at timeScale 1, only every other frame at 0.5, none while time stands still.
            while (fixedTime + 0.02f <= time + 1e-6)
            {
                fixedTime += 0.02f;
                Run("FixedUpdate");
                foreach (var body in Each<Rigidbody2D>()) { body.Simulate(0.02f); }
            }
            Run("Update");
            foreach (var animation in Each<Animation>()) { animation.Advance(Time.deltaTime); }
            foreach (var animator in Each<Animator>()) { animator.Advance(Time.deltaTime); }
            foreach (var entry in destroys.ToArray())
            {
                if (entry.due <= time + 1e-6)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
            SceneManagement.SceneManager.LoadPending();
        }

        static void Run(string method)
        {
            foreach (var m in Each<MonoBehaviour>())
            {
                if (m.started && m.enabled) { Call(m, method); }
            }
        }

        /// <summary>
        /// Each component of type T on an active object, checked as it is reached.
        /// </summary>
        internal static IEnumerable<T> Each<T>()
        {
            foreach (var go in objects.ToArray())
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is T found && !component.destroyed && go.activeInHierarchy) { yield return found; }
                }
            }
        }

        static void Call(MonoBehaviour target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Destroy(Object target, float t)
        {
            if (target is null || target.destroyed) { return; }
            destroys.Add((target, time + t));
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed || target is Transform) { return; }
            if (target is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
                go.transform.SetParentKeepingLocal(null);
                foreach (var component in go.components) { component.destroyed = true; }
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToArray()) { DestroyNow(go); }
            destroys.Clear();
        }

        /// <summary>
        /// A deep copy: references inside the copied hierarchy point to the copies, all others stay.
        /// The copy has no parent and keeps the original's world pose.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component source) { CopyFields(source, (Component)pair.Value, map); }
            }
            copy.transform.position = original.transform.position;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.localScale = original.transform.lossyScale;
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                map[source.components[i]] = copy.Attach((Component)Activator.CreateInstance(source.components[i].GetType(), true));
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParentKeepingLocal(copy.transform);
            }
            return copy;
        }

        internal static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false)) { continue; }
                    object value = field.GetValue(source);
                    if (map != null && value is Object reference && map.TryGetValue(reference, out var mapped)) { value = mapped; }
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { None, UpArrow, DownArrow, RightArrow, LeftArrow, P, X, Z }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void Hold(KeyCode[] keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// True on the first frame the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>
        /// From min up to but not including max.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>
        /// From min to max, both included.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(generator.Next() / (double)(int.MaxValue - 1));
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        /// <summary>
        /// Registers a scene: build makes its objects, in place of the scene file.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Loads at the end of the frame; an unknown name is reported and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Console.Error.WriteLine($"LoadScene: no scene named '{sceneName}' was added; nothing is loaded.");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) { return; }
            active.name = pending;
            pending = null;
            Engine.Clear();
            scenes[active.name]();
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
            active = default;
        }
    }
}

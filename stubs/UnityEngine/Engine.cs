// Stand-in for the Unity engine: the world of objects, the frame loop, messages, timers and scene loading.
// The host (the example or a test) registers the scene builders, loads a scene and steps frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static object pendingScene;
        static bool unloading;

        /// <summary>The scenes in build order: a name and the code that creates its objects and fields.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static TextWriter Out = Console.Out;

        /// <summary>Empties the world at once, with no messages, for a new run in the same process.</summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            timers.Clear();
            pendingScene = null;
            SceneName = null;
            QuitRequested = false;
            Time.time = 0;
            Input.keys.Clear();
            Physics2D.Forget();
        }

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        internal static IEnumerable<T> Find<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return Find<Component>().ToList();
        }

        internal static void RequestScene(object nameOrIndex)
        {
            if (!unloading)
            {
                pendingScene = nameOrIndex;
            }
        }

        /// <summary>Unloads the current scene, builds the named one (a name or a build index) and wakes it.</summary>
        public static void LoadScene(object nameOrIndex)
        {
            var scene = nameOrIndex is int index ? Scenes[index] : Scenes.First(s => s.name == (string)nameOrIndex);
            unloading = true;
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToList())
            {
                MarkDestroyed(gameObject);
            }
            RemoveDoomed();
            unloading = false;
            timers.Clear();
            Physics2D.Forget();
            SceneName = scene.name;
            scene.build();
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToList())
            {
                if (gameObject.activeInHierarchy)
                {
                    AwakeTree(gameObject);
                }
            }
        }

        /// <summary>Awake runs once for every component of an object active in hierarchy, children included.</summary>
        internal static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToList())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>One frame of 0.02 s: Start, the player's input, FixedUpdate, physics, Update, due timers, then
        /// destroys and scene load.</summary>
        public static void Step(Action input = null)
        {
            foreach (Component component in ActiveComponents())
            {
                if (component.awoken && !component.started && component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
            input?.Invoke();
            SendToStarted("FixedUpdate");
            Physics2D.Step();
            SendToStarted("Update");
            Input.keys.Clear();
            Time.time += Time.deltaTime;
            RunTimers();
            RemoveDoomed();
            if (pendingScene != null)
            {
                object scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        static void SendToStarted(string message)
        {
            foreach (Component component in ActiveComponents())
            {
                if (component.started && component.gameObject.activeInHierarchy)
                {
                    Send(component, message);
                }
            }
        }

        internal static void MarkDestroyed(GameObject gameObject)
        {
            if (!gameObject.destroyed)
            {
                gameObject.destroyed = true;
                doomed.Add(gameObject);
            }
        }

        static void RemoveDoomed()
        {
            while (doomed.Count > 0)
            {
                GameObject gameObject = doomed[0];
                doomed.RemoveAt(0);
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    MarkDestroyed(child.gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    if (component.awoken)
                    {
                        Send(component, "OnDestroy");
                    }
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
                timers.RemoveAll(t => t.target.gameObject == gameObject);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            timers.Add(new Timer { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            timers.RemoveAll(t => t.target == target && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            const float epsilon = 0.0001f;
            List<Timer> due;
            while ((due = timers.Where(t => t.due <= Time.time + epsilon && t.target.gameObject.activeInHierarchy).OrderBy(t => t.due).ToList()).Count > 0)
            {
                foreach (Timer timer in due)
                {
                    if (!timers.Contains(timer))
                    {
                        continue;
                    }
                    if (timer.repeat > 0)
                    {
                        timer.due += timer.repeat;
                    }
                    else
                    {
                        timers.Remove(timer);
                    }
                    Send(timer.target, timer.method);
                }
            }
        }

        /// <summary>Calls a message by name, public or private; the most derived declaration wins.</summary>
        public static void Send(Component component, string message, params object[] args)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Out.WriteLine("Exception in " + type.Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void SendToObject(GameObject gameObject, string message, object arg)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                Send(component, message, arg);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Engine.Out.WriteLine("open url: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine("log: " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        /// <summary>The maximum is included.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(0, (1 << 24) + 1) / (float)(1 << 24);
    }

    /// <summary>Stored values, in a text file of lines "key type value".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (string type, string value)> values;
        static string path = "playerprefs.txt";

        /// <summary>The host chooses the file; it is read at the next use.</summary>
        public static string Path
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, (string type, string value)> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, (string, string)>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0))
                        {
                            string[] parts = line.Split(' ', 3);
                            values[parts[0]] = (parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                        }
                    }
                }
                return values;
            }
        }

        static string Get(string key, string type, string defaultValue)
        {
            return Values.TryGetValue(key, out var entry) && entry.type == type ? entry.value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) => int.Parse(Get(key, "int", defaultValue.ToString()));
        public static float GetFloat(string key, float defaultValue) => float.Parse(Get(key, "float", defaultValue.ToString("R", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue) => Get(key, "string", defaultValue);
        public static void SetInt(string key, int value) => Values[key] = ("int", value.ToString());
        public static void SetFloat(string key, float value) => Values[key] = ("float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Values[key] = ("string", value);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(pair => pair.Key + " " + pair.Value.type + " " + pair.Value.value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}

// Stand-in for the Unity engine, which is the host and can't run here. It is not Unity: it holds
// just the engine members that src/ and the start call, with the engine behaviour the scripts
// rely on (lifecycle calls, coroutines in game time, scene loads, saved prefs).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop, which the start drives: the loaded scene's objects, game time and the
    /// coroutines waiting in it.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<string> build;
        public static bool quit;
        internal static KeyCode key;
        static float time;
        static readonly List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new();

        /// <summary>
        /// Runs game time on, resuming each coroutine whose wait ends within the given seconds;
        /// with none given, until no coroutine waits.
        /// </summary>
        public static void Run(float seconds = float.PositiveInfinity)
        {
            float end = time + seconds;
            while (routines.Count > 0)
            {
                var next = routines.MinBy(r => r.at);
                if (next.at > end)
                {
                    break;
                }
                time = next.at;
                Step(next.owner, next.body);
            }
            if (!float.IsInfinity(end))
            {
                time = end;
            }
        }

        /// <summary>
        /// One frame with the given key down: Update runs on the scripts of the active objects.
        /// </summary>
        public static void Frame(KeyCode pressed)
        {
            key = pressed;
            foreach (var script in objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                script.Call("Update");
            }
            key = KeyCode.None;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            routines.RemoveAll(r => r.body == body);
            if (body.MoveNext())
            {
                routines.Add((owner, body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Stop(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }
    }

    public class GameObject
    {
        public readonly string name;
        public readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; }

        /// <summary>
        /// The object starts inactive, in the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Activate(value);
            }
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.GetComponent<Transform>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private bool awoken;
        private bool started;

        /// <summary>
        /// Calls a message method such as Start or Update by name, private ones too, when the
        /// script has it.
        /// </summary>
        internal object Call(string method)
        {
            return GetType().GetMethod(method, Any)?.Invoke(this, null);
        }

        internal void Activate(bool active)
        {
            if (!active)
            {
                Call("OnDisable");
                Engine.Stop(this);
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
            if (!started)
            {
                started = true;
                Call("Start");
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield; Engine.Run resumes it when its wait ends.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Call(methodName));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioSource : Component
    {
        public void Play()
        {
            Debug.Log("Sound played: " + gameObject.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Saved ints, kept as key=value lines in playerprefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Read().GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName;

        /// <summary>
        /// The old scene's objects go inactive and away, then the start builds the new scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (var old in Engine.objects.ToList())
            {
                old.SetActive(false);
            }
            Engine.objects.Clear();
            loadedLevelName = name;
            Debug.Log("Scene loaded: " + name);
            Engine.build(name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("URL opened: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        public static int width;
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int level)
        {
            Debug.Log("Quality level set: " + level);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key == Engine.key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported = true;

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Unity Ads initialised: " + gameId);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): only the members that the scripts, the example and
// the tests call, each doing what Unity does with it. The player loop is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the parts of the Unity engine that the scripts use. A GameObject keeps its
    /// components in a list whose first entry is always its Transform, and it adds itself to
    /// Engine.objects when built. Changes to activity or enabled state, messages, coroutines and
    /// key input are handed to Engine.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class GameObject
    {
        public string name;

        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Refresh(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Sends OnEnable or OnDisable to this object and the objects below it.</summary>
        public void SetActive(bool value)
        {
            List<GameObject> below = Engine.objects.Where(o => o.IsIn(this)).ToList();
            active = value;
            foreach (Component component in below.SelectMany(o => o.components).ToList())
            {
                Engine.Refresh(component);
            }
        }

        /// <summary>Calls the method of that name on every component of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Call(component, methodName);
            }
        }

        private bool IsIn(GameObject root)
        {
            return this == root || (transform.parent != null && transform.parent.gameObject.IsIn(root));
        }
    }

    public class Component
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; the rest goes on in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity's StartCoroutine, which returns a Coroutine handle, this one returns
            // nothing.
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>Plays no clips: an animation event set on a trigger's clip is sent at once.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            if (clipEvents.TryGetValue(name, out string method))
            {
                gameObject.SendMessage(method);
            }
        }
    }

    /// <summary>Prints the sound's name instead of playing it.</summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                System.Console.WriteLine("sound: " + gameObject.name);
            }
        }
    }

    public class Sprite
    {
        public string name;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);

        public static Color black => new Color(0f, 0f, 0f);

        public override string ToString()
        {
            return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Prints the link instead of opening it, unlike Unity, which hands it to the system to
            // open.
            System.Console.WriteLine("open: " + url);
        }
    }

    /// <summary>Keeps the values in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The maximum is excluded; an empty range gives the minimum.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }
}

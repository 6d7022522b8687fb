// Stand-in for Unity's player loop, the part that the host (the example) drives: it loads the
// scene through the builder that the host registered, sends the scripts' messages in Unity's
// order, and runs the frames and the coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the scene's objects; SceneManager.LoadScene calls it.</summary>
        public static System.Action sceneBuilder;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        private static bool building;
        private static bool loadPending;
        private static int frame;

        private class Routine
        {
            public Component owner;
            public IEnumerator body;
            public float wakeAt;
            public int startFrame;
        }

        internal static void RequestLoad()
        {
            loadPending = true;
        }

        /// <summary>The key counts as pressed during the next frame only.</summary>
        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void Frame(float deltaTime)
        {
            if (loadPending)
            {
                Load();
            }

            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.live && behaviour.started)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (Routine routine in routines.ToList())
            {
                if (routine.startFrame < frame && Time.time >= routine.wakeAt && routines.Remove(routine))
                {
                    Step(routine);
                }
            }

            keysDown.Clear();
        }

        /// <summary>Sends a message such as OnApplicationQuit to every active script.</summary>
        public static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                Call(behaviour, message);
            }
        }

        /// <summary>The enabled components of type T on active objects, in scene order.</summary>
        public static List<T> Shown<T>() where T : Behaviour
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => c.enabled).ToList();
        }

        internal static void StartCoroutine(Component owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        /// <summary>
        /// Brings a component's messages up to date with its object's state: Awake the first time
        /// the object is active, then OnEnable or OnDisable when it goes live or stops.
        /// </summary>
        internal static void Refresh(Component component)
        {
            if (building)
            {
                return;
            }

            if (component.gameObject.activeInHierarchy && !component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }

            bool active = component.gameObject.activeInHierarchy;
            bool live = active && (!(component is Behaviour behaviour) || behaviour.enabled);
            if (live != component.live)
            {
                component.live = live;
                Call(component, live ? "OnEnable" : "OnDisable");
            }

            if (!active)
            {
                routines.RemoveAll(r => r.owner == component);
            }
        }

        internal static void Call(Component component, string message)
        {
            System.Type type = component.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (System.Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }

                methods[(type, message)] = method;
            }

            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static void Load()
        {
            foreach (Component component in objects.SelectMany(o => o.components).Where(c => c.live).ToList())
            {
                component.live = false;
                Call(component, "OnDisable");
            }

            objects.Clear();
            routines.Clear();
            loadPending = false;

            building = true;
            sceneBuilder();
            building = false;

            foreach (GameObject gameObject in objects.ToList())
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    Refresh(component);
                }
            }
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(c => c.live).ToList();
        }

        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.startFrame = frame;
                routine.wakeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
                routines.Add(routine);
            }
        }
    }
}

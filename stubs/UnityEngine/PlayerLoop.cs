// Plain stand-in for the Unity engine: the player loop that runs a scene's frames, with time, input and quitting.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: a scene's components in creation order, its running coroutines and its frames.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frame;

        /// <summary>
        /// Starts an empty scene: the last one's objects are destroyed (OnDestroy on those that woke), and every object,
        /// coroutine, pending key and quit request of it is forgotten. Static fields keep their values, as in Unity.
        /// </summary>
        public static void NewScene()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(behaviour => behaviour.awoken).ToArray())
                Call(behaviour, "OnDestroy", new object[0]);
            components.Clear();
            coroutines.Clear();
            // Twice: the keys pressed for the next frame, then the keys down.
            Input.NextFrame();
            Input.NextFrame();
            Application.hasQuit = false;
        }

        /// <summary>
        /// Runs one frame: Awake once on active objects, then Start once, then Update, then the coroutines that are due.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();

            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken && behaviour.gameObject.activeSelf)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake", new object[0]);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeSelf)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", new object[0]);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeSelf)
                    Call(behaviour, "Update", new object[0]);
            }

            // Only coroutines that yielded in an earlier frame move on, once the time they wait for has come.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.frame < frame && Time.time >= coroutine.resumeTime)
                    Resume(coroutine);
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            if (!coroutine.routine.MoveNext())
                return;

            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = frame;
            coroutine.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
            coroutines.Add(coroutine);
        }

        /// <summary>
        /// Calls a method found by name, public or private, as the engine calls Awake, Update or a message; an
        /// exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(Component target, string methodName, object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;

            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        P = 112
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// The key is down in the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit, so that the host can end.
        /// </summary>
        public static bool hasQuit { get; internal set; }

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }
    }
}

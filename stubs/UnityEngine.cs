// Stand-in for Unity's engine, which these machines lack: only the members that the scripts and
// the host call, with one game clock that the host moves on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        private bool destroyed;

        /// <summary>
        /// Destroys obj after t seconds of game time; from then on it compares equal to null.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Time.Schedule(t, () => obj.destroyed = true);
        }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }
    public class GameObject : Object { }
    public class Sprite : Object { }

    public class Animator : Object
    {
        public bool enabled = true;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject;

        /// <summary>
        /// Calls the named method of this script, private ones too, if it has one.
        /// </summary>
        public void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
        public void Invoke(string methodName, float time)
        {
            Time.Schedule(time, () => SendMessage(methodName));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns the resource shipped in this assembly under path, or null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            return typeof(Resources).Assembly.GetManifestResourceInfo(path) == null ? null : new T { name = path };
        }
    }

    /// <summary>
    /// The game clock: due Invokes and Destroys run in the order they fall due.
    /// </summary>
    public static class Time
    {
        private static float now;
        private static List<(float due, Action action)> pending = new List<(float, Action)>();

        internal static void Schedule(float delay, Action action)
        {
            pending.Add((now + delay, action));
        }
        public static void Advance(float seconds)
        {
            float end = now + seconds;
            RunUntil(end);
            now = end;
        }
        /// <summary>
        /// Runs game time until nothing is pending.
        /// </summary>
        public static void Settle()
        {
            RunUntil(float.PositiveInfinity);
        }
        public static void Clear()
        {
            pending.Clear();
        }
        private static void RunUntil(float end)
        {
            while (pending.Count > 0 && pending.Min(p => p.due) <= end)
            {
                var next = pending.OrderBy(p => p.due).First();
                pending.Remove(next);
                now = next.due;
                next.action();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Object
    {
        public string text;
    }
    public class Image : Object
    {
        public Sprite sprite;
    }
    public class Button : Object
    {
        public Image image;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Set by the host: drops the running scene and builds and starts the named one.
        /// </summary>
        public static Action<string> sceneLoader;

        public static void LoadScene(string sceneName)
        {
            sceneLoader(sceneName);
        }
    }
}

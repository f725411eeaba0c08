// A stand-in for Unity's player loop, driven by a host: frames, messages, coroutines, invokes, destroys,
// time and the keys. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static double now;
        static int frame;
        static string sceneToLoad;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Takes an object and its children out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            foreach (Transform child in obj.transform) Prefab(child.gameObject);
            return obj;
        }

        // One frame of 0.02 s of game time, scaled by Time.timeScale.
        public static void Step()
        {
            frame++;
            // Every frame lasts 0.02 s of game time here, unlike Unity, where deltaTime in Update
            // follows the real frame time.
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            // Awake waits for the next Step here, while Unity calls it as soon as a component is
            // added to an active object. Fields set right after AddComponent are therefore already
            // in place when Awake runs.
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per Step here, while Unity runs it as many times
                // as fixed steps fit in the frame, possibly none.
                foreach (MonoBehaviour b in Live<MonoBehaviour>()) Send(b, "FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>()) Send(b, "Update");
            foreach (Coroutine c in routines.ToList())
                if (!c.stopped && c.frame != frame && c.until <= now + 1e-5) Advance(c);
            foreach (Invocation i in invokes.ToList())
                while (invokes.Contains(i) && i.at <= now + 1e-5)
                {
                    if (i.rate < 0) invokes.Remove(i); else i.at += i.rate;
                    Send(i.owner, i.method);
                }
            foreach (var d in destroys.ToList().Where(d => d.at <= now + 1e-5)) { destroys.Remove(d); DestroyNow(d.obj); }
            if (sceneToLoad != null) Open(sceneToLoad);
            Input.EndFrame();
        }

        // The enabled components of type T on active objects, in the order the objects were made.
        public static List<T> Live<T>() where T : Component =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        // Calls a message by name, private ones included, on an enabled behaviour of an active object.
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null || !b.isActiveAndEnabled) return;
            Call(b, m, argument);
        }

        internal static void SendAll(GameObject obj, string message, object argument)
        {
            if (!obj.activeInHierarchy) return;
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
        }

        static void Call(MonoBehaviour b, MethodInfo m, object argument)
        {
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more || c.stopped) { routines.Remove(c); return; }
            c.frame = frame;
            c.until = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        // Coroutines stop when their object is deactivated or destroyed.
        internal static void StopInactive()
        {
            foreach (Coroutine c in routines.Where(c => !c.owner.gameObject.activeInHierarchy)) c.stopped = true;
            routines.RemoveAll(c => c.stopped);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, at = now + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, now + t));

        static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed) return;
            foreach (Transform child in obj.transform) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                if (Method(b.GetType(), "OnDestroy") is MethodInfo m) Call(b, m, null);
            obj.destroyed = true;
            foreach (Component c in obj.components) c.destroyed = true;
            obj.transform.parent?.children.Remove(obj.transform);
            objects.Remove(obj);
            StopInactive();
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static void LoadScene(string name) => sceneToLoad = name;

        // Ends the scene and has the host build the named one.
        public static void Open(string name)
        {
            Clear();
            SceneManagement.SceneManager.active = name;
            SceneManagement.SceneManager.loader?.Invoke(name);
        }

        // Ends the scene: every object is destroyed, and what was pending with them.
        public static void Clear()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent is null).ToList()) DestroyNow(o);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            sceneToLoad = null;
            Physics2D.contacts.Clear();
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
        internal bool stopped;
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double at;
        internal float rate;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only six keys exist here, unlike Unity's full KeyCode list, so any other key name makes
    /// Enum.Parse fail.
    /// </summary>
    public enum KeyCode { Space, Escape, A, D, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        // The host presses and lets go of keys between frames.
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }
}

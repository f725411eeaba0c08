// A stand-in for the rest of Unity and the Android phone that the game's scripts call: prefs, scenes, UI, sound,
// animation, camera, log and the Android bridge. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Kept in a plain file, a key and a value a line; the host may point it elsewhere.
    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, float> values;

        public static string file { get => path; set { path = value; values = null; } }

        public static Dictionary<string, float> all => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static bool HasKey(string key) => all.ContainsKey(key);
        public static float GetFloat(string key) => all.TryGetValue(key, out float v) ? v : 0f;
        public static void SetFloat(string key, float value) => all[key] = value;
        public static void Save() => File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;
        // What was played, by the sources' object names, for the host to read.
        public static readonly List<string> played = new List<string>();

        public void Play() { isPlaying = true; played.Add(gameObject.name); }
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        // The product's identifier, which the host sets.
        public static string identifier = "";
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    // Answers only what the game asks of Android: the current activity, its context and its package name.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) =>
            fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject("android.app.Activity") : throw Unknown(fieldName);

        public T Call<T>(string methodName, params object[] args) => methodName switch
        {
            "getApplicationContext" => (T)(object)new AndroidJavaObject("android.content.Context"),
            "getPackageName" => (T)(object)Application.identifier,
            _ => throw Unknown(methodName),
        };

        Exception Unknown(string member) => new NotSupportedException(className + "." + member + " is not in this stand-in");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active = "";
        // The host builds a scene by its name.
        public static Action<string> loader;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

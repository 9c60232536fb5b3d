// Stand-in for the Unity engine: time, input, screen and camera, the application, saved preferences,
// logging, the leaderboard service and the phone's Java classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static float fixedAccumulator;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> touchList = new List<Touch>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<Action> pending = new List<Action>();

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // What the host sets takes effect at the start of the next frame.
        internal static void TouchDown(Vector2 position)
        {
            pending.Add(() => touchList.Add(new Touch { fingerId = touchList.Count == 0 ? 0 : touchList.Max(t => t.fingerId) + 1, position = position, phase = TouchPhase.Began }));
        }

        internal static void TouchUp()
        {
            pending.Add(() =>
            {
                for (int i = 0; i < touchList.Count; i++) touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Ended };
            });
        }

        internal static void KeyDown(KeyCode key) { pending.Add(() => { if (held.Add(key)) down.Add(key); }); }

        internal static void KeyUp(KeyCode key) { pending.Add(() => { if (held.Remove(key)) up.Add(key); }); }

        internal static void BeginFrame()
        {
            for (int i = 0; i < touchList.Count; i++)
                if (touchList[i].phase == TouchPhase.Began)
                    touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Stationary };
            foreach (Action action in pending) action();
            pending.Clear();
        }

        internal static void EndFrame()
        {
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            touchList.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            pending.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // This returns the tagged object's Camera even when it is disabled, unlike Unity,
                // which returns only an enabled camera tagged MainCamera.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// This always maps as an orthographic camera looking along +z and ignores the camera's
        /// rotation, unlike Unity, which also handles perspective cameras and rotated views.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                centre.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, centre.z + position.z);
        }
    }

    public enum RuntimePlatform { LinuxEditor = 16, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get; internal set; }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
    }

    // Saved values live in one file under the persistent data path, written by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        private static void Set(string key, object value) { values[key] = JsonSerializer.SerializeToElement(value); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // The leaderboard service: the local user signs in, reported scores are printed.
    public static class Social
    {
        public sealed class LocalUser
        {
            /// <summary>
            /// Sign-in always succeeds here and calls back at once, unlike the real service, where
            /// it can fail or finish later.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[leaderboard] local user signed in");
                callback(true);
            }
        }

        public static LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>
        /// Success is reported at once whatever the score or board, unlike Unity, where the result
        /// comes from the platform's service.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[leaderboard] score " + score + " reported to " + board);
            callback(true);
        }

        internal static void Reset()
        {
            localUser = new LocalUser();
        }
    }

    // The phone's Java side: android.util.Log calls print as log lines; other calls are printed and
    // return the type's default, or a Java object standing for what the call returned; Intent's
    // constants and java.io.File#exists answer as on the phone.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        private readonly object[] constructorArgs;

        /// <summary>
        /// Nothing is created on the Java side here, unlike Unity, which builds the Java object
        /// through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            constructorArgs = args;
            if (!(this is AndroidJavaClass) && args != null) Print("new " + className, args);
        }

        private static void Print(string call, object[] args)
        {
            Console.WriteLine("[android] " + call + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        }

        private static T Result<T>(string description)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(description, null) : default(T);
        }

        public override string ToString() { return className; }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.util.Log")
            {
                Console.WriteLine(methodName.ToUpperInvariant() + "/" + args[0] + ": " + args[1]);
                return default(T);
            }
            Print(className + "." + methodName, args);
            return Result<T>(className + "." + methodName + "()");
        }

        public T GetStatic<T>(string fieldName)
        {
            Print(className + "." + fieldName, new object[0]);
            // Intent's ACTION_ and EXTRA_ constants hold "android.intent.action.SEND" and the like.
            int cut = fieldName.IndexOf('_');
            if (typeof(T) == typeof(string) && className == "android.content.Intent" && cut > 0)
                return (T)(object)("android.intent." + fieldName.Substring(0, cut).ToLowerInvariant() + "." + fieldName.Substring(cut + 1));
            return Result<T>(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(className + "#" + methodName, args);
            if (className == "java.io.File" && methodName == "exists") return (T)(object)File.Exists((string)constructorArgs[0]);
            return Result<T>(className + "#" + methodName + "()");
        }

        public void Call(string methodName, params object[] args) { Print(className + "#" + methodName, args); }

        /// <summary>
        /// This does nothing here, unlike Unity, where Dispose releases the reference to the Java
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

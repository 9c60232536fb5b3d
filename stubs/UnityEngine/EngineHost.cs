// Stand-in for the Unity engine: the host-side calls that load a scene, run frames and set input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Exceptions the scripts threw while the engine called them; the engine logs them and goes on.
        public static IReadOnlyList<Exception> Exceptions { get { return Engine.exceptions; } }

        // Unloads everything and starts again at time zero, with the saved values of dataPath.
        public static void Reset(string dataPath = null)
        {
            foreach (GameObject root in Engine.roots.ToArray()) Object.Destroy(root);
            Engine.roots.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.exceptions.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.fixedAccumulator = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.Clear();
            Screen.width = 1080;
            Screen.height = 1920;
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                ?? Path.Combine(Path.GetTempPath(), "game-data");
            Directory.CreateDirectory(Application.persistentDataPath); // the phone's app folder always exists
            AudioListener.volume = 1f;
            Social.Reset();
            PlayerPrefs.Load();
        }

        // Activates scene roots built inactive, in the order given, as a loaded scene wakes.
        public static void Activate(params GameObject[] roots)
        {
            foreach (GameObject root in roots) root.SetActive(true);
        }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) Engine.Frame();
        }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

        public static void SetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }

        public static void TouchDown(float x, float y) { Input.TouchDown(new Vector2(x, y)); }
        public static void TouchUp() { Input.TouchUp(); }
        public static void KeyDown(KeyCode key) { Input.KeyDown(key); }
        public static void KeyUp(KeyCode key) { Input.KeyUp(key); }

        public static void ApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", new object[] { paused }); }

        // The engine saves the preferences when the application quits.
        public static void ApplicationQuit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        // A physics contact between two active objects with enabled colliders: a collision, or a
        // trigger when either collider is one. Returns false when no contact can happen.
        public static bool Contact(GameObject a, GameObject b)
        {
            Collider2D colliderA = EnabledCollider(a), colliderB = EnabledCollider(b);
            if (colliderA == null || colliderB == null) return false;
            if (colliderA.isTrigger || colliderB.isTrigger) return Trigger(a, b);
            a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, collider = colliderB });
            b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, collider = colliderA });
            return true;
        }

        // b enters a's trigger.
        public static bool Trigger(GameObject a, GameObject b)
        {
            Collider2D colliderA = EnabledCollider(a), colliderB = EnabledCollider(b);
            if (colliderA == null || colliderB == null) return false;
            a.SendMessage("OnTriggerEnter2D", colliderB);
            b.SendMessage("OnTriggerEnter2D", colliderA);
            return true;
        }

        private static Collider2D EnabledCollider(GameObject go)
        {
            return go != null && go.activeInHierarchy ? go.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled) : null;
        }
    }
}

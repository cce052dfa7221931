// Stand-in for the engine's Time, Debug and Application, and the small host-facing part
// (EngineHost) that a host program or a test uses to register scenes, tick the loop and set the
// persistent data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { deltaTime = time = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => EngineHost.Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineHost.Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => EngineHost.Write(LogType.Exception, exception?.ToString() ?? "Null");
    }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
    }

    /// <summary>Host-facing part of the engine stand-in, used by the host program and the tests only.</summary>
    public static class EngineHost
    {
        static string dataPath;
        /// <summary>The persistent data folder (PlayerPrefs and the game's files); a fresh temporary one by default.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (dataPath == null) PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data-" + Guid.NewGuid().ToString("N"));
                return dataPath;
            }
            set { dataPath = value; Directory.CreateDirectory(value); }
        }
        /// <summary>Every log line of the engine and the scripts; printed to the console when nobody listens.</summary>
        public static event Action<LogType, string> Log;
        internal static event Action FrameStart;

        internal static void Write(LogType type, string text)
        {
            if (Log != null) Log(type, text);
            else Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
        }

        public static void RegisterScene(string name, int buildIndex, Action build) => SceneManagement.SceneManager.Register(name, buildIndex, build);
        /// <summary>The start of the program: runs the [RuntimeInitializeOnLoadMethod] statics, then loads a registered scene at once.</summary>
        public static void Start(int buildIndex)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.GlobalAssemblyCache || asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null)
                        foreach (var m in t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
            }
            SceneManagement.SceneManager.LoadNow(buildIndex);
        }
        /// <summary>Makes a root object an asset (a prefab): kept out of every scene, never woken or found, cloned by Instantiate.</summary>
        public static GameObject Asset(GameObject root)
        {
            root.sceneHandle = SceneManagement.SceneManager.AssetScene;
            return root;
        }
        /// <summary>Runs one frame of the loop that lasts dt seconds.</summary>
        public static void Tick(float dt = 1f / 30f) => Loop.Tick(dt);
        /// <summary>Runs the loop for the given simulated time.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Tick(dt);
        }
        /// <summary>Destroys everything and forgets scenes, time and log listeners, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            Loop.Reset();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Physics.Reset();
            Input.ResetAll();
            Log = null;
        }

        internal static void RaiseFrameStart() => FrameStart?.Invoke();
    }
}

// Stand-in for the engine's scene management (UnityEngine.SceneManagement) and AsyncOperation.
// The host registers each scene's name, build index and builder (EngineHost.RegisterScene); loading
// destroys every root object not kept by DontDestroyOnLoad, builds the new scene, then wakes it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress is 0 until the queued load runs, then 1; in Unity it climbs in steps as the
        /// load goes on.
        /// </summary>
        public float progress => done ? 1f : 0f;
        internal void SetDone()
        {
            if (done) return;
            done = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name => SceneManager.Registered(handle)?.name ?? (handle == SceneManager.DontDestroyScene ? "DontDestroyOnLoad" : "");
        public int buildIndex => SceneManager.Registered(handle)?.buildIndex ?? -1;
        public bool IsValid() => handle != 0;
    }

    public static class SceneManager
    {
        internal sealed class Entry { internal string name; internal int buildIndex; internal Action build; }
        internal const int DontDestroyScene = -1, AssetScene = -2;
        static readonly List<Entry> entries = new List<Entry>();
        static readonly Dictionary<int, Entry> handles = new Dictionary<int, Entry>();
        static int nextHandle = 1;
        internal static int CurrentHandle;
        static (Entry entry, AsyncOperation op)? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Register(string name, int buildIndex, Action build)
        {
            entries.RemoveAll(e => e.buildIndex == buildIndex || e.name == name);
            entries.Add(new Entry { name = name, buildIndex = buildIndex, build = build });
        }
        internal static void Reset() { entries.Clear(); handles.Clear(); CurrentHandle = 0; pending = null; sceneLoaded = null; }
        internal static Entry Registered(int handle) => handles.TryGetValue(handle, out var e) ? e : null;
        internal static Scene SceneFromHandle(int handle) => new Scene { handle = handle };

        public static Scene GetActiveScene() => new Scene { handle = CurrentHandle };

        public static void LoadScene(string sceneName) => Queue(Find(sceneName), null);
        public static void LoadScene(int sceneBuildIndex) => Queue(Find(sceneBuildIndex), null);
        public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); Queue(Find(sceneName), op); return op; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { var op = new AsyncOperation(); Queue(Find(sceneBuildIndex), op); return op; }

        /// <summary>
        /// An unknown scene name or index throws ArgumentException in this stub, while Unity only
        /// logs the error and loads nothing.
        /// </summary>
        static Entry Find(string name) => entries.FirstOrDefault(e => e.name == name)
            ?? throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        static Entry Find(int index) => entries.FirstOrDefault(e => e.buildIndex == index)
            ?? throw new ArgumentException($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings");

        static void Queue(Entry e, AsyncOperation op) => pending = (e, op);

        /// <summary>Runs a queued load; the engine loads a scene at the end of the frame it was asked in.</summary>
        internal static void ProcessPendingLoad()
        {
            while (pending is var (entry, op))
            {
                pending = null;
                LoadNow(entry);
                op?.SetDone();
            }
        }

        internal static void LoadNow(string name) => LoadNow(Find(name));
        internal static void LoadNow(int buildIndex) => LoadNow(Find(buildIndex));
        static void LoadNow(Entry e)
        {
            foreach (var go in Loop.AllGameObjects)
                if (go.transform.parent == null && go.sceneHandle >= 0) Loop.DestroyNow(go);
            int handle = nextHandle++;
            handles[handle] = e;
            CurrentHandle = handle;
            Loop.building = true;
            try { e.build(); }
            finally { Loop.building = false; }
            Loop.WakeAll(Loop.AllGameObjects.Where(g => g.transform.parent == null && g.sceneHandle == handle));
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

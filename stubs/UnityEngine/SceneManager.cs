// Stand-in for the Unity engine: SceneManager, Scene, LoadSceneMode and AsyncOperation; the player
// registers each scene's build by name and build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        internal int handle, index;
        internal string sceneName;

        public string name => sceneName;

        public int buildIndex => handle == 0 ? -1 : index;

        /// <summary>
        /// The path is always Assets/Scenes/ plus the scene name, whereas Unity gives the scene
        /// asset's actual location.
        /// </summary>
        public string path => handle == 0 ? null : "Assets/Scenes/" + sceneName + ".unity";

        public bool IsValid() => handle != 0;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<string> pending = new List<string>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static Scene active;
        static int handles, loading;

        public static event Action<Scene, Scene> activeSceneChanged;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>
        /// Counts at most one scene, the active one, whereas Unity counts every loaded scene,
        /// additive ones included.
        /// </summary>
        public static int sceneCount => active.IsValid() ? 1 : 0;

        public static Scene GetActiveScene() => active;

        public static Scene GetSceneAt(int index) => index == 0 && active.IsValid() ? active : throw new ArgumentException("Invalid scene index " + index);

        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        static string NameOf(int buildIndex) => scenes.FirstOrDefault(s => s.Value.index == buildIndex).Key ?? "#" + buildIndex;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);

        /// <summary>At once from outside a frame; from inside a frame or a load, at the end of it.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The mode is never read. Every load replaces the current scene as Single does, so
            // Additive does not keep the current scene loaded as it does in Unity.
            pending.Add(sceneName);
            if (!Engine.inStep && loading == 0) Drain();
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        /// <summary>Loaded by the end of the next frame (progress 0.9), shown there once allowSceneActivation is set.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            operations.Add(op);
            return op;
        }

        internal static void EndOfFrame()
        {
            Drain();
            foreach (AsyncOperation op in operations.ToArray())
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                operations.Remove(op);
                LoadScene(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Clear()
        {
            pending.Clear();
            operations.Clear();
            active = default;
        }

        static void Drain()
        {
            while (pending.Count > 0)
            {
                string name = pending[0];
                pending.RemoveAt(0);
                Load(name);
            }
        }

        /// <summary>Destroys what DontDestroyOnLoad does not keep, builds the scene, then Awake/OnEnable and the events.</summary>
        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var entry))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            loading++;
            try
            {
                Scene old = active;
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
                }
                Engine.sceneBuilding++;
                try
                {
                    entry.build();
                }
                finally
                {
                    Engine.sceneBuilding--;
                }
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.transform.parent == null) Engine.Refresh(go);
                }
                active = new Scene { handle = ++handles, index = entry.index, sceneName = name };
                try
                {
                    if (old.IsValid()) sceneUnloaded?.Invoke(old);
                    activeSceneChanged?.Invoke(old, active);
                    sceneLoaded?.Invoke(active, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
            finally
            {
                loading--;
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}

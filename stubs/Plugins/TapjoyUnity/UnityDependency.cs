// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Internal.UnityDependency): holds the scene queries
// the game fills in and prints the scene changes it is told of.
using System;
using TapjoyUnity.Internal.UnityCompat;

namespace TapjoyUnity.Internal
{
    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<SceneCompat> GetActiveScene;
        public static Func<int, SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene)
        {
            Console.WriteLine("[Tapjoy] OnActiveSceneChanged " + oldScene + " -> " + newScene);
        }

        public static void OnSceneLoaded(SceneCompat scene, int mode)
        {
            Console.WriteLine("[Tapjoy] OnSceneLoaded " + scene + " mode " + mode);
        }

        public static void OnSceneUnloaded(SceneCompat scene)
        {
            Console.WriteLine("[Tapjoy] OnSceneUnloaded " + scene);
        }
    }
}

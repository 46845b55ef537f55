/*
 * Connects the Tapjoy plugin to Unity once per run. The first Awake installs the Android binding
 * and forwards scene change, load and unload events to UnityDependency. It also gives
 * UnityDependency delegates for scene count, the active scene, scene lookup by index and JSON
 * serialization.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TapjoyUnity;
using TapjoyUnity.Internal;
using TapjoyUnity.Internal.UnityCompat;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// Static, so copies in later scenes skip setup and the scene events are subscribed only
        /// once.
        /// </summary>
        static bool initialized = false;

        void Awake()
        {
            if (!initialized)
            {
                initialized = true;
                ApiBindingAndroid.Install();

                SceneManager.activeSceneChanged += (oldScene, newScene) => UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                SceneManager.sceneLoaded += (scene, mode) => UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
                SceneManager.sceneUnloaded += (scene) => UnityDependency.OnSceneUnloaded(Wrap(scene));

                UnityDependency.sceneCount = () => SceneManager.sceneCount;
                UnityDependency.GetActiveScene = () => Wrap(SceneManager.GetActiveScene());
                UnityDependency.GetSceneAt = (index) => Wrap(SceneManager.GetSceneAt(index));
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

        private static SceneCompat Wrap(Scene scene)
        {
            // Copies the scene's handle, validity, build index, name and path into a SceneCompat.
            return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}

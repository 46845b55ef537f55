/*
 * Static front end for scene changes. When an ISceneLoadEvent is given, the work goes to a single,
 * lazily created SceneLoaderThread component on a DontDestroyOnLoad object, which runs the
 * transition over several frames. Without an event, it calls SceneManager directly and returns.
 * ChangeScene and ChangeSceneAsync do nothing while a transition is running; FirstScene starts its
 * transition without that check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// ==================================================
// <summary>SceneLoader</summary>
// ==================================================
public static class SceneLoader
{
    #region ： Field or Property ： ///

    // ==================================================
    // <summary>SceneLoaderThread</summary>
    // ==================================================
    private static SceneLoaderThread sceneLoaderThread;

    // ==================================================
    // <summary>SceneLoaderThread</summary>
    // ==================================================
    private static SceneLoaderThread SceneLoaderThread
    {
        get
        {
            // Unity's overloaded == also reports a destroyed component as null, so a destroyed
            // runner is replaced by a new one here.
            if (sceneLoaderThread == null)
            {
                var gameObject = new GameObject("SceneLoaderThread");
                // Without this, the LoadScene the runner itself triggers would destroy it in the
                // middle of the transition.
                Object.DontDestroyOnLoad(gameObject);
                sceneLoaderThread = gameObject.AddComponent<SceneLoaderThread>();
            }
            return sceneLoaderThread;
        }
    }

    // ==================================================
    // <summary>アクティブ / 非アクティブ</summary>
    // ==================================================
    public static bool IsActive { get { return SceneLoaderThread.IsActive; } }

    #endregion



    #region ： Function ： ///

    // ------------------------------------------------------------
    //  最初のシーン読み込み
    // ------------------------------------------------------------
    public static void FirstScene(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent = null)
    {
        // A null event falls back to an immediate load with no effect.
        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.FirstScene(sceneBuildIndex, iSceneLoadEvent);
            return;
        }

        SceneManager.LoadScene(sceneBuildIndex);
    }

    // ------------------------------------------------------------
    //  最初のシーン読み込み
    // ------------------------------------------------------------
    public static void FirstScene(string sceneName, ISceneLoadEvent iSceneLoadEvent = null)
    {
        // Same behaviour as the build-index overload, but selects the scene by name.
        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.FirstScene(sceneName, iSceneLoadEvent);
            return;
        }

        SceneManager.LoadScene(sceneName);
    }

    // ------------------------------------------------------------
    //  シーンの切り替え
    // ------------------------------------------------------------
    public static void ChangeScene(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent = null)
    {
        // Reading IsActive creates the runner on first use. While a transition is active, the
        // request is dropped without any notice to the caller.
        if (SceneLoaderThread.IsActive)
            return;

        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.ChangeScene(sceneBuildIndex, iSceneLoadEvent);
            return;
        }

        // Plain immediate load when no event is given.
        SceneManager.LoadScene(sceneBuildIndex);
    }

    // ------------------------------------------------------------
    //  シーンの切り替え
    // ------------------------------------------------------------
    public static void ChangeScene(string sceneName, ISceneLoadEvent iSceneLoadEvent = null)
    {
        // Same guard as the build-index overload: calls made during a transition are ignored.
        if (SceneLoaderThread.IsActive)
            return;

        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.ChangeScene(sceneName, iSceneLoadEvent);
            return;
        }

        SceneManager.LoadScene(sceneName);
    }

    // ------------------------------------------------------------
    //  シーンの切り替え Async
    // ------------------------------------------------------------
    public static void ChangeSceneAsync(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent = null)
    {
        // Same guard as ChangeScene.
        if (SceneLoaderThread.IsActive)
            return;

        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.ChangeSceneAsync(sceneBuildIndex, iSceneLoadEvent);
            return;
        }

        // Without an event, the returned AsyncOperation is discarded, so the new scene activates
        // on its own as soon as it has loaded.
        SceneManager.LoadSceneAsync(sceneBuildIndex);
    }

    // ------------------------------------------------------------
    //  シーンの切り替え Async
    // ------------------------------------------------------------
    public static void ChangeSceneAsync(string sceneName, ISceneLoadEvent iSceneLoadEvent = null)
    {
        if (SceneLoaderThread.IsActive)
            return;

        if (iSceneLoadEvent != null)
        {
            SceneLoaderThread.ChangeSceneAsync(sceneName, iSceneLoadEvent);
            return;
        }

        // Same fallback as above, but selects the scene by name.
        SceneManager.LoadSceneAsync(sceneName);
    }

    #endregion

}

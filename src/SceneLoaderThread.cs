/*
 * Runs one scene transition at a time as a small state machine driven from Update. A public start
 * method calls Initialize, which stores the target scene, the ISceneLoadEvent and the per-frame
 * step delegate, activates the GameObject, sets mode to 0 and runs the first step at once. Update
 * then calls the same delegate every frame, and each step advances mode when its effect reports
 * completion. The last step calls End, which clears the state, deactivates the object and clears
 * IsActive. A scene name takes priority: the build index is used only when the name is null or
 * empty.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// ==================================================
// <summary>SceneLoaderThread</summary>
// ==================================================
public class SceneLoaderThread : MonoBehaviour
{
    #region ： Field or Property ： ///

    // ==================================================
    // <summary>アクティブ / 非アクティブ</summary>
    // ==================================================
    public bool IsActive { get; private set; }

    // ==================================================
    // <summary>シーンビルドインデックス</summary>
    // ==================================================
    private int sceneBuildIndex;

    // ==================================================
    // <summary>シーン名</summary>
    // ==================================================
    private string sceneName = string.Empty;

    // ==================================================
    // <summary>ISceneLoadEvent</summary>
    // ==================================================
    private ISceneLoadEvent iSceneLoadEvent;

    // ==================================================
    // <summary>更新処理</summary>
    // ==================================================
    private Action update;

    // ==================================================
    // <summary>モード</summary>
    // ==================================================
    private int mode;

    // ==================================================
    // <summary>非同期処理</summary>
    // ==================================================
    private AsyncOperation asyncOperation;

    #endregion



    #region ： Function ： ///

    // ==================================================
    // <summary>初期化</summary>
    // ==================================================
    private void Initialize(int sceneBuildIndex, string sceneName, ISceneLoadEvent iSceneLoadEvent, Action update)
    {
        // Set first, so SceneLoader's IsActive checks reject new change requests for the whole
        // transition.
        IsActive = true;

        this.sceneBuildIndex = sceneBuildIndex;
        this.sceneName = sceneName;
        this.iSceneLoadEvent = iSceneLoadEvent;
        this.update = update;

        // An active object receives Update calls; End deactivates it, so no steps run between
        // transitions.
        gameObject.SetActive(true);
        mode = 0;
        // The first step runs in the caller's frame. For FirstScene this means the overlay is
        // opaque and the load has been requested before the caller returns.
        this.update();
    }

    // ==================================================
    // <summary>更新</summary>
    // ==================================================
    private void Update()
    {
        // End does not clear the update delegate, but it deactivates the object, so this method is
        // not called again until the next Initialize.
        if (update == null) return;
        update();
    }

    // ==================================================
    // <summary>終了</summary>
    // ==================================================
    private void End()
    {
        // Resets every piece of transition state except the delegate, ready for the next
        // Initialize.
        sceneBuildIndex = 0;
        sceneName = string.Empty;
        iSceneLoadEvent = null;
        mode = 0;
        asyncOperation = null;
        gameObject.SetActive(false);
        IsActive = false;
    }

    // ==================================================
    // <summary>最初のシーン読み込み</summary>
    // ==================================================
    public void FirstScene(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent)
    {
        // An empty name makes the steps load by build index.
        Initialize(sceneBuildIndex, string.Empty, iSceneLoadEvent, FirstSceneUpdate);
    }

    // ==================================================
    // <summary>最初のシーン読み込み</summary>
    // ==================================================
    public void FirstScene(string sceneName, ISceneLoadEvent iSceneLoadEvent)
    {
        // The index 0 is used only if sceneName is null or empty, in which case build index 0 is
        // loaded.
        Initialize(0, sceneName, iSceneLoadEvent, FirstSceneUpdate);
    }

    // ==================================================
    // <summary>最初のシーン読み込み更新</summary>
    // ==================================================
    private void FirstSceneUpdate()
    {
        switch (mode)
        {
            case 0:
                // Mode 0 covers the screen and requests the load in the same frame. LoadScene
                // finishes on the next frame, behind the opaque overlay.
                iSceneLoadEvent.LoadFirst();
                if (string.IsNullOrEmpty(sceneName))
                {
                    SceneManager.LoadScene(sceneBuildIndex);
                }
                else
                {
                    SceneManager.LoadScene(sceneName);
                }
                ++mode;
                break;
            case 1:
                // Mode 1 fades the overlay out over the new scene until LoadEffectIn reports alpha
                // 0.
                if (iSceneLoadEvent.LoadEffectIn())
                {
                    ++mode;
                }
                break;
            case 2:
                // Mode 2 destroys the overlay. The increment before End has no effect, because End
                // resets mode to 0.
                iSceneLoadEvent.LoadEnd();
                ++mode;
                End();
                break;
        }
    }

    // ==================================================
    // <summary>シーンの切り替え</summary>
    // ==================================================
    public void ChangeScene(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent)
    {
        Initialize(sceneBuildIndex, string.Empty, iSceneLoadEvent, ChangeSceneUpdate);
    }

    // ==================================================
    // <summary>シーンの切り替え</summary>
    // ==================================================
    public void ChangeScene(string sceneName, ISceneLoadEvent iSceneLoadEvent)
    {
        Initialize(0, sceneName, iSceneLoadEvent, ChangeSceneUpdate);
    }

    // ==================================================
    // <summary>シーンの切り替え更新</summary>
    // ==================================================
    private void ChangeSceneUpdate()
    {
        switch (mode)
        {
            case 0:
                // Mode 0 shows the transparent overlay; the load waits until the screen is black.
                iSceneLoadEvent.LoadStart();
                ++mode;
                break;
            case 1:
                // Loads synchronously in the same frame the overlay reaches alpha 1, so the switch
                // is never visible.
                if (iSceneLoadEvent.LoadEffectOut())
                {
                    if (string.IsNullOrEmpty(sceneName))
                    {
                        SceneManager.LoadScene(sceneBuildIndex);
                    }
                    else
                    {
                        SceneManager.LoadScene(sceneName);
                    }
                    ++mode;
                }
                break;
            case 2:
                // Waits one frame after the load before the fade-in begins.
                if (iSceneLoadEvent.LoadEffectIdle())
                {
                    ++mode;
                }
                break;
            case 3:
                // Fades in over the new scene. With the default speed each fade takes about 1000
                // frames.
                if (iSceneLoadEvent.LoadEffectIn())
                {
                    ++mode;
                }
                break;
            case 4:
                // Removes the overlay and releases the runner for the next transition.
                iSceneLoadEvent.LoadEnd();
                ++mode;
                End();
                break;
        }
    }

    // ==================================================
    // <summary>シーンの切り替え Async</summary>
    // ==================================================
    public void ChangeSceneAsync(int sceneBuildIndex, ISceneLoadEvent iSceneLoadEvent)
    {
        Initialize(sceneBuildIndex, string.Empty, iSceneLoadEvent, ChangeSceneAsyncUpdate);
    }

    // ==================================================
    // <summary>シーンの切り替え Async</summary>
    // ==================================================
    public void ChangeSceneAsync(string sceneName, ISceneLoadEvent iSceneLoadEvent)
    {
        Initialize(0, sceneName, iSceneLoadEvent, ChangeSceneAsyncUpdate);
    }

    // ==================================================
    // <summary>シーンの切り替え更新 Async</summary>
    // ==================================================
    private void ChangeSceneAsyncUpdate()
    {
        switch (mode)
        {
            case 0:
                if (string.IsNullOrEmpty(sceneName))
                {
                    // Loading starts before the fade-out, so the two overlap.
                    asyncOperation = SceneManager.LoadSceneAsync(sceneBuildIndex);
                }
                else
                {
                    asyncOperation = SceneManager.LoadSceneAsync(sceneName);
                }
                // With activation held back, Unity stops reporting progress at 0.9 until
                // activation is allowed; mode 2 depends on that value.
                asyncOperation.allowSceneActivation = false;
                iSceneLoadEvent.LoadStart();
                ++mode;
                break;
            case 1:
                // Mode 1 waits only for the screen to turn fully black.
                if (iSceneLoadEvent.LoadEffectOut())
                {
                    ++mode;
                }
                break;
            case 2:
                // The result of LoadEffectIdle is ignored here; the loading progress alone decides
                // when to move on.
                iSceneLoadEvent.LoadEffectIdle();
                if (asyncOperation.progress >= 0.9f)
                {
                    // Activation is allowed only after the fade-out has finished, so the new scene
                    // appears behind a black screen.
                    asyncOperation.allowSceneActivation = true;
                    ++mode;
                }
                break;
            case 3:
                iSceneLoadEvent.LoadEffectIdle();
                // isDone becomes true once activation has completed; only then does the fade-in
                // start over the new scene.
                if (asyncOperation.isDone)
                {
                    ++mode;
                }
                break;
            case 4:
                if (iSceneLoadEvent.LoadEffectIn())
                {
                    ++mode;
                }
                break;
            case 5:
                // Same ending as the other sequences.
                iSceneLoadEvent.LoadEnd();
                ++mode;
                End();
                break;
        }
    }

    #endregion

}

/*
 * Static entry points that pair a scene load with a full-screen fade overlay. Each call
 * instantiates a new FadeInOut prefab from Resources and passes it to SceneLoader as the
 * ISceneLoadEvent. SceneLoaderThread then calls the overlay once per frame: LoadFirst or LoadStart
 * sets the starting alpha, LoadEffectOut and LoadEffectIn step the alpha toward 1 or 0, and
 * LoadEnd destroys the overlay. The FadeIn variants start opaque and only fade in after the load.
 * The FadeInOut variants fade to black, load, then fade back in.
 */
using UnityEngine;

/// <summary>
/// シーン切り替え
/// </summary>
public class SceneChange
{
    #region ： Function ： ///

    // ==================================================
    // <summary>暗転する再生キー開始</summary>
    // ==================================================
    public static void FadeIn(int sceneBuildIndex)
    {
        // Starts the black-first sequence: the screen is covered at once and then revealed after
        // the load.
        SceneLoader.FirstScene(sceneBuildIndex, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転する再生キー開始</summary>
    // ==================================================
    public static void FadeIn(string sceneName)
    {
        SceneLoader.FirstScene(sceneName, CreateSceneChangeFadeInOut());
    }

    // -------------------------------------
    //  Async
    // -------------------------------------

    // ==================================================
    // <summary>暗転する再生キー開始</summary>
    // ==================================================
    public static void FadeInAsync(int sceneBuildIndex)
    {
        // Goes through the same SceneLoader.FirstScene path as FadeIn.
        SceneLoader.FirstScene(sceneBuildIndex, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転する再生キー開始</summary>
    // ==================================================
    public static void FadeInAsync(string sceneName)
    {
        SceneLoader.FirstScene(sceneName, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転する切り替えキー開始</summary>
    // ==================================================
    public static void FadeInOut(int sceneBuildIndex)
    {
        // SceneLoader ignores this call while another transition is still running.
        SceneLoader.ChangeScene(sceneBuildIndex, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転する切り替えキー開始</summary>
    // ==================================================
    public static void FadeInOut(string sceneName)
    {
        SceneLoader.ChangeScene(sceneName, CreateSceneChangeFadeInOut());
    }

    // -------------------------------------
    //  Async
    // -------------------------------------

    // ==================================================
    // <summary>暗転する切り替えキー開始</summary>
    // ==================================================
    public static void FadeInOutAsync(int sceneBuildIndex)
    {
        // Starts the async load before the fade-out and holds activation until the screen is
        // black.
        SceneLoader.ChangeSceneAsync(sceneBuildIndex, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転する切り替えキー開始</summary>
    // ==================================================
    public static void FadeInOutAsync(string sceneName)
    {
        SceneLoader.ChangeSceneAsync(sceneName, CreateSceneChangeFadeInOut());
    }

    // ==================================================
    // <summary>暗転 生成</summary>
    // ==================================================
    private static SceneChangeEffect.FadeInOut CreateSceneChangeFadeInOut()
    {
        // The path is relative to a Resources folder. The prefab must have FadeInOut on its root
        // object, because GetComponent below searches only that object.
        var resource = Resources.Load("SceneChangeEffect/FadeInOut");
        var gameObject = Object.Instantiate(resource) as GameObject;
        // Created inactive, so nothing is drawn until LoadFirst or LoadStart activates the overlay
        // and sets its alpha.
        gameObject.SetActive(false);
        return gameObject.GetComponent<SceneChangeEffect.FadeInOut>();
    }

    #endregion

}

namespace SceneChangeEffect
{
    /// <summary>
    /// 暗転
    /// </summary>
    public class FadeInOut : MonoBehaviour, ISceneLoadEvent
    {
        #region ： Field or Property ： ///

        // ==================================================
        // <summary>描画コンポーネント</summary>
        // ==================================================
        [SerializeField] private UnityEngine.UI.Image image;

        // ==================================================
        // <summary>色情報</summary>
        // ==================================================
        private Color color;

        // ==================================================
        // <summary>スピード</summary>
        // ==================================================
        [SerializeField] private float speed = 0.001f;

        #endregion



        #region ： Function ： ///

        // ==================================================
        // <summary>最初読み込み開始</summary>
        // ==================================================
        public void LoadFirst()
        {
            // Activating the overlay and marking it DontDestroyOnLoad keeps it on screen across
            // the scene load it covers.
            gameObject.SetActive(true);
            DontDestroyOnLoad(gameObject);
            color = image.color;
            // Alpha 1 makes the overlay opaque, because the first load starts fully covered.
            color.a = 1;
            image.color = color;
        }

        // ==================================================
        // <summary>読み込み開始</summary>
        // ==================================================
        public void LoadStart()
        {
            gameObject.SetActive(true);
            DontDestroyOnLoad(gameObject);
            color = image.color;
            // Alpha 0 makes the overlay start transparent, so LoadEffectOut can darken it
            // gradually.
            color.a = 0;
            image.color = color;
        }

        // ==================================================
        // <summary>読み込みエフェクト</summary>
        // ==================================================
        public bool LoadEffectIn()
        {
            // The alpha changes by speed on every call regardless of frame time; with the 0.001
            // default a full fade takes about 1000 frames. The working color is assigned back to
            // image.color because Color is a struct, so the copy has to be written back.
            color.a -= speed;
            if (color.a <= 0)
            {
                // Clamps any overshoot; for example 0.0005 - 0.001 = -0.0005 becomes 0, and the
                // method returns true.
                color.a = 0;
                image.color = color;
                return true;
            }

            image.color = color;
            return false;
        }

        // ==================================================
        // <summary>読み込みエフェクト</summary>
        // ==================================================
        public bool LoadEffectOut()
        {
            // Mirror of LoadEffectIn: it raises the alpha toward 1 and returns true once the
            // overlay is fully opaque.
            color.a += speed;
            if (color.a >= 1)
            {
                color.a = 1;
                image.color = color;
                return true;
            }

            image.color = color;
            return false;
        }

        // ==================================================
        // <summary>読み込みエフェクト</summary>
        // ==================================================
        public bool LoadEffectIdle()
        {
            // Always reports done. The synchronous change waits one frame on it; the async change
            // ignores the result.
            return true;
        }

        // ==================================================
        // <summary>読み込み終了</summary>
        // ==================================================
        public void LoadEnd()
        {
            gameObject.SetActive(false);
            // Destroys the instance created by CreateSceneChangeFadeInOut, so each transition uses
            // a fresh overlay.
            Destroy(gameObject);
        }

        #endregion
    }
}

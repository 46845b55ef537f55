/*
 * Boots the app. On startup it loads scene 1 if play began in scene 0; otherwise it queues scene 0
 * and then the starting scene again, so startup passes through scene 0. Awake initializes the ad
 * SDK, keeps this object across scenes and sets the language. It then registers a new user or logs
 * in an existing one, sends referrer data and starts Firebase Analytics with the user's id.
 */
using System;
using JALNEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// A single User instance shared statically across scenes.
    /// </summary>
    private static User _user = new User();
    public static User User { get { return _user; } }

    public static string NowBGM = string.Empty;

    [RuntimeInitializeOnLoadMethod]
    public static void RuntimeInitializeOnLoadMethod()
    {
        var scene = SceneManager.GetActiveScene();
        if (scene.buildIndex == 0)
        {
            SceneManager.LoadScene(1, LoadSceneMode.Single);
        }
        else
        {
            // Scene 0 is queued before the starting scene is loaded again.
            SceneManager.LoadScene(0, LoadSceneMode.Single);
            SceneManager.LoadScene(scene.buildIndex, LoadSceneMode.Single);
        }
    }

    private void Awake()
    {
        AppLovin.InitializeSdk();
        DontDestroyOnLoad(gameObject);
        Language.SetLanguage();
        Referrer referrer = new Referrer();
        // Without a stored id, referrer and Firebase wait for the registration callback and its
        // new id. With an id, they use it right away without waiting for Login.
        if (string.IsNullOrEmpty(User.GenerateId))
        {
            User.Register((json) =>
            {
                referrer.SendReferrerTypeUser(json.user.generateId);
                InitializeFirebase(json.user.generateId);
            }, null);
        }
        else
        {
            User.Login(null, null);

            //アプリ起動中に送り出されたら、ここで一度送っておく
            referrer.SendReferrerTypeUser(User.GenerateId);

            InitializeFirebase(User.GenerateId);
        }
    }

    /// <summary>
    /// Firebase初期化処理。
    /// </summary>
    /// <param name="userId"></param>
    private void InitializeFirebase(string userId)
    {
        // Wrapped in a delegate so it can run at once or after the dependency fix completes.
        Action initialize = () =>
        {
            //Firebase
            Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            //--ユーザーIDのSET
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
              Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
              "Google");
            Firebase.Analytics.FirebaseAnalytics.SetUserId(userId);
            Firebase.Analytics.FirebaseAnalytics.LogEvent(
              Firebase.Analytics.FirebaseAnalytics.EventLogin);
        };

        var dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {

            initialize();
        }
        else
        {
            // The continuation runs from a task, not in Awake; if dependencies are still
            // unavailable it only logs an error and analytics stays uninitialized.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                // 再度Check
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    initialize();
                }
                else
                {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
    }
}

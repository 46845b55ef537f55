/*
 * Offers static BGM and SE playback through a single SoundManager object that is found in the
 * scene or created, and kept across scene loads. The BGM AudioSource and one SE AudioSource per
 * clip of the SoundPool asset are created lazily as children when not already assigned, and clips
 * are chosen by name. Volume and Mute store their settings in PlayerPrefs. Initialize, run from
 * Awake, reads each saved value and writes it back through its setter, which pushes it onto the
 * sources and so also forces the instance and sources to exist.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Holds the name of the BGM last started by PlayBgm, so a repeat request for the same track
    /// keeps it playing instead of restarting it; StopBgm clears it.
    /// </summary>
    private static string nowBgmName = string.Empty;
    private static SoundPool _soundPool;
    private static SoundManager _instance;
    [SerializeField]
    private AudioSource _bgmSource;
    private Transform _seParent;
    /// <summary>
    /// May be assigned in the inspector; SeSources builds it from the SoundPool only while it is
    /// null.
    /// </summary>
    [SerializeField]
    private AudioSource[] _seSources;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public static void Initialize()
    {
        // Volume is applied before Mute. Each setter touches BgmSource or SeSources, so this call
        // also creates any missing sources.
        Volume.Initialize();

        Mute.Initialize();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Awake()
    {
        // Running Initialize from Awake applies the saved settings as soon as any SoundManager
        // wakes.
        Initialize();
    }

    #region 非公開変数

    /// <summary>
    /// SoundPoolインスタンス
    /// </summary>
    private static SoundPool SoundPool
    {
        // Loaded once from a Resources asset named SoundPool; if none exists, Resources.Load
        // returns null and every later clip lookup fails.
        get
        {
            // インスタンスがなかったら
            if (_soundPool == null)
            {
                // 読み込む
                _soundPool = Resources.Load<SoundPool>(typeof(SoundPool).Name);
            }

            return _soundPool;
        }
    }

    /// <summary>
    /// インスタンス
    /// </summary>
    private static SoundManager Instance
    {
        // A SoundManager already in the scene is preferred; a new object is made only when none
        // exists, and that object also gets an AudioListener.
        get
        {
            // インスタンスがなかったら
            if (_instance == null)
            {
                // MonoBehaviourがアタッチされているオブジェクトを取得する
                _instance = FindObjectOfType<SoundManager>();

                // 見つからずnullだったら
                if (_instance == null)
                {
                    // 新しいゲームオブジェクトを作成する
                    GameObject instance = new GameObject(typeof(SoundManager).Name);

                    // コンポーネントを追加する
                    _instance = instance.AddComponent<SoundManager>();

                    // AudioListenerコンポーネントを追加する
                    instance.AddComponent<AudioListener>();
                }

                // ゲームが再生中だったら
                if (Application.isPlaying && _instance != null)
                {
                    // シーンをまたいでもオブジェクトを削除しない
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// ゲームオブジェクトを作成する
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject CreateGameObject(string name, Transform parent = null)
    {
        // ゲームオブジェクトを作成する
        GameObject instance = new GameObject(name);

        // nullじゃなかったら
        if (parent != null)
        {
            // 親を変える
            instance.transform.SetParent(parent);
        }

        return instance;
    }

    /// <summary>
    /// コンポーネントを作成する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static T CreateComponent<T>(string name, Transform parent = null) where T : Component
    {
        // ゲームオブジェクトを作成してそこにコンポーネントを追加して返す
        return CreateGameObject(name, parent).AddComponent<T>();
    }

    #endregion

    #region 非公開プロパティ

    /// <summary>
    /// BGM用のオーディオソース
    /// </summary>
    private static AudioSource BgmSource
    {
        // An inspector-assigned source is used as is; otherwise a child named Bgm is created that
        // loops and does not play on awake.
        get
        {
            // 子オブジェクトがなかったら
            if (Instance._bgmSource == null)
            {
                // 子オブジェクトにコンポーネントを作る
                Instance._bgmSource = CreateComponent<AudioSource>("Bgm", Instance.transform);

                // ループさせる
                Instance._bgmSource.loop = true;

                // 再生しない
                Instance._bgmSource.playOnAwake = false;
            }

            return Instance._bgmSource;
        }
    }

    /// <summary>
    /// SE用のオーディオソースリスト
    /// </summary>
    public static AudioSource[] SeSources
    {
        // Builds one non-looping child source per SE clip under a parent named Se. Each source is
        // named after its clip and sits at the same index as in the SoundPool, so later lookups
        // compare clip names.
        get
        {
            // リストがなかったら
            if (Instance._seSources == null)
            {
                // 親要素がなかったら
                if (Instance._seParent == null)
                {
                    // 親要素を作る
                    Instance._seParent = CreateGameObject("Se", Instance.transform).transform;
                }

                // オーディオソースリストの領域確保
                Instance._seSources = new AudioSource[SoundPool.Se.Length];

                // リストの長さ分ループ
                for (int i = 0, len = Instance._seSources.Length; i < len; i++)
                {
                    // 子オブジェクトにコンポーネントを作る
                    Instance._seSources[i] = CreateComponent<AudioSource>(SoundPool.Se[i].name, Instance._seParent);

                    // SEを設定する
                    Instance._seSources[i].clip = SoundPool.Se[i];

                    // ループしない
                    Instance._seSources[i].loop = false;

                    // 再生しない
                    Instance._seSources[i].playOnAwake = false;
                }
            }

            return Instance._seSources;
        }
    }

    #endregion

    #region 公開関数

    /// <summary>
    /// BGMを再生
    /// </summary>
    /// <param name="name">BGMのファイル名</param>
    public static void PlayBgm(string name)
    {
        // リストの長さ分ループ
        for (int i = 0, len = SoundPool.Bgm.Length; i < len; i++)
        {
            // ファイル名が一致していたら
            if (SoundPool.Bgm[i].name == name)
            {
                // Only the first BGM clip with a matching name is considered, and an unknown name
                // changes nothing. The current track is replaced only when the name differs from
                // nowBgmName.
                if (nowBgmName != name)
                {
                    nowBgmName = name;

                    BgmSource.Stop();
                    // 音をセットする
                    BgmSource.clip = SoundPool.Bgm[i];

                    // 再生する
                    BgmSource.Play();
                }
                break;
            }
        }
    }

    /// <summary>
    /// SEを再生
    /// </summary>
    /// <param name="name">SEのファイル名</param>
    public static void PlaySe(string name)
    {
        // リストの長さ分ループ
        for (int i = 0, len = SeSources.Length; i < len; i++)
        {
            // ファイル名が一致していたら
            if (SeSources[i].clip.name == name)
            {
                // SEを再生する
                SeSources[i].Play();

                // Each clip has one source, so playing a clip that is already sounding restarts it
                // rather than layering a second copy.
                break;
            }
        }
    }

    /// <summary>
    /// BGMを停止
    /// </summary>
    public static void StopBgm()
    {
        // 停止する
        BgmSource.Stop();
        // Clearing the name lets the next PlayBgm of the same track start it again.
        nowBgmName = string.Empty;
    }

    /// <summary>
    /// 全てのSEを停止
    /// </summary>
    public static void StopSe()
    {
        // リストの長さ分ループ
        for (int i = 0, len = SeSources.Length; i < len; i++)
        {
            // 停止する
            SeSources[i].Stop();
        }
    }

    /// <summary>
    /// SEを停止
    /// </summary>
    /// <param name="name">SEのファイル名</param>
    public static void StopSe(string name)
    {
        // リストの長さ分ループ
        for (int i = 0, len = SeSources.Length; i < len; i++)
        {
            // ファイル名が一致していたら
            if (SeSources[i].clip.name == name)
            {
                // SEを停止する
                SeSources[i].Stop();

                // Stops only the first source whose clip has this name.
                break;
            }
        }
    }

    #endregion

    #region 音量関連

    /// <summary>
    /// 音量
    /// </summary>
    public static class Volume
    {
        /// <summary>
        /// BGMキー
        /// </summary>
        private const string BgmKey = "SoundManager.Volume.BgmKey";

        /// <summary>
        /// SEキー
        /// </summary>
        private const string SeKey = "SoundManager.Volume.SeKey";

        /// <summary>
        /// 初期化処理
        /// </summary>
        public static void Initialize()
        {
            // bgmを登録する
            Bgm = Bgm;

            // seを登録する
            Se = Se;
        }

        /// <summary>
        /// BGM
        /// </summary>
        public static float Bgm
        {
            // The saved value defaults to full volume 1. The setter applies the value to the BGM
            // source and saves it, which is what Volume.Initialize relies on when it assigns the
            // property to itself.
            get
            {
                return PlayerPrefs.GetFloat(BgmKey, 1f);
            }

            set
            {
                // 音量を設定する
                BgmSource.volume = value;

                // 保存する
                PlayerPrefs.SetFloat(BgmKey, value);

                // 保存する
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// SE
        /// </summary>
        public static float Se
        {
            get
            {
                return PlayerPrefs.GetFloat(SeKey, 1f);
            }

            // Every SE source gets the same volume before the value is saved.
            set
            {
                // リストの長さ分ループ
                for (int i = 0, len = SeSources.Length; i < len; i++)
                {
                    // 音量を設定する
                    SeSources[i].volume = value;
                }

                // 保存する
                PlayerPrefs.SetFloat(SeKey, value);

                // 保存する
                PlayerPrefs.Save();
            }
        }
    }

    #endregion

    #region ミュート関連

    /// <summary>
    /// ミュート
    /// </summary>
    public static class Mute
    {
        /// <summary>
        /// BGMキー
        /// </summary>
        private const string BgmKey = "SoundManager.Mute.BgmKey";

        /// <summary>
        /// SEキー
        /// </summary>
        private const string SeKey = "SoundManager.Mute.SeKey";

        /// <summary>
        /// 初期化処理
        /// </summary>
        public static void Initialize()
        {
            // bgmを登録する
            Bgm = Bgm;

            // seを登録する
            Se = Se;
        }

        /// <summary>
        /// BGM
        /// </summary>
        public static bool Bgm
        {
            get
            {
                // Mute is stored as 1 or 0 and defaults to 0, so sound starts unmuted until a
                // setter stores 1.
                return PlayerPrefs.GetInt(BgmKey, 0) == 1;
            }

            set
            {
                // ミュートを設定する
                BgmSource.mute = value;

                // 保存する
                PlayerPrefs.SetInt(BgmKey, value ? 1 : 0);
            }
        }

        /// <summary>
        /// SE
        /// </summary>
        public static bool Se
        {
            get
            {
                return PlayerPrefs.GetInt(SeKey, 0) == 1;
            }

            // Sets mute on every SE source, then saves the flag.
            set
            {
                // リストの長さ分ループ
                for (int i = 0, len = SeSources.Length; i < len; i++)
                {
                    // ミュートを設定する
                    SeSources[i].mute = value;
                }

                // 保存する
                PlayerPrefs.SetInt(SeKey, value ? 1 : 0);

                // 保存する
                PlayerPrefs.Save();
            }
        }
    }

    #endregion
}

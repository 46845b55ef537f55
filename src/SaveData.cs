/*
 * Keeps the game's progress, statistics and settings in PlayerPrefs behind static properties and
 * indexed Record/Load method pairs, so callers never handle key strings themselves. Each getter
 * passes a default that is returned while its key has never been written; a fresh install
 * therefore reads 5 coins and volumes of 1.0. Indexed entries append the integer slot number to a
 * base key, so each slot gets its own stored value. None of the setters call PlayerPrefs.Save, so
 * flushing to disk relies on an explicit save elsewhere, such as the one in
 * SettingManager.LanguageChange, or on Unity's save at quit.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{
    /// <summary>
    /// A plain static field, not a PlayerPrefs entry, so it lives only in memory and starts false
    /// on every launch.
    /// </summary>
    public static bool MarketUpdateFlg = false;  //マーケットのアプリをアップデートさせるボタンを出すかどうか

    /// <summary>
    /// A compile-time constant rather than a stored preference, so it cannot be changed at run
    /// time.
    /// </summary>
    public const string MarketURL = "market://details?id=com.obveza.LogicGame";  //マーケットのURLを格納しておく

    //FireBaseのプレイヤーたちにプロパティIDを付与するクラスから逃げた古いIDを格納しておきます(仕組み的にダメだったので)
    //このIDにそって古いユーザーたちのプロパティの降り直しをFireBaseで行う予定でしたが、思うように動作せずボツにしました
    public const string OldGenerateIdSave = "OldGenerateIdSave";
    /// <summary>
    /// GetString without a default returns an empty string until a value is stored. The key
    /// constant above is public, so other code can use it with PlayerPrefs directly, for example
    /// with HasKey.
    /// </summary>
    public static string OldGenerateId
    {
        get
        {
            return PlayerPrefs.GetString(OldGenerateIdSave);
        }
        set
        {
            PlayerPrefs.SetString(OldGenerateIdSave, value);
        }
    }

    //看破コイン
    private const string CoinSave = "CoinSave";
    /// <summary>
    /// Reads 5 until the first write. The setter stores any int, including negatives, so callers
    /// must check the balance before spending.
    /// </summary>
    public static int Coin  //初期値は5枚
    {
        get
        {
            return PlayerPrefs.GetInt(CoinSave, 5);
        }
        set
        {
            PlayerPrefs.SetInt(CoinSave, value);
        }
    }
    private const string AppRateFlgSave = "AppRateFlgSave";
    /// <summary>
    /// Reads 0 until it is first set.
    /// </summary>
    public static int AppRateFlg
    {
        get
        {
            return PlayerPrefs.GetInt(AppRateFlgSave);
        }
        set
        {
            PlayerPrefs.SetInt(AppRateFlgSave, value);
        }
    }
    private const string AppRateCountSave = "AppRateCountSave";
    /// <summary>
    /// Reads 0 until it is first set, so a counter built on it starts from zero.
    /// </summary>
    public static int AppRateCount
    {
        get
        {
            return PlayerPrefs.GetInt(AppRateCountSave);
        }
        set
        {
            PlayerPrefs.SetInt(AppRateCountSave, value);
        }
    }

    /// <summary>
    /// 復帰時にしばらく起動していないユーザーにお知らせするのに持たせる値
    /// 0が常時off、1がオン(4日に1回)、2がオン(1日に1回)、3がオン(12時間に1回)となります
    /// ただし2はもう存在しないことになっていて、ボーナスコインを与えるのに置き換わってます
    /// </summary>
    public const string NoticeReturnConfigSave = "NoticeReturnConfigSave";
    /// <summary>
    /// 復帰時の通知が最後にされた時間 上のコンフィグ値に基づいて次に許可される時間が計算される
    /// </summary>
    public const string NoticeReturnTimeSave = "NoticeReturnTimeSave";
    /// <summary>
    /// 復帰時の通知を現在オンにしているかどうか
    /// </summary>
    public static int NoticeReturnConfig
    {
        get
        {
            // Defaults to 1, so a user who never changed this setting has the notice switched on.
            return PlayerPrefs.GetInt(NoticeReturnConfigSave, 1);
        }
        set
        {
            PlayerPrefs.SetInt(NoticeReturnConfigSave, value);
        }
    }
    /// <summary>
    /// 復帰時の通知が最後にされた時間
    /// </summary>
    public static int NoticeReturnTime
    {
        get
        {
            // The default is TimeSpan.FromDays(1).TotalSeconds = 86400.0, truncated to the int
            // 86400, so the stored value is treated as a count of seconds.
            return PlayerPrefs.GetInt(NoticeReturnTimeSave, (int)System.TimeSpan.FromDays(1).TotalSeconds);
        }
        set
        {
            PlayerPrefs.SetInt(NoticeReturnTimeSave, value);
        }
    }

    //難易度セーブ
    private const string DifficultLevelSave = "DifficultLevelSave";
    public static int DifficultLevel
    {
        get
        {
            // Reads 0 until a difficulty is saved.
            return PlayerPrefs.GetInt(DifficultLevelSave);
        }
        set
        {
            PlayerPrefs.SetInt(DifficultLevelSave, value);
        }
    }

    //クリアしたかセーブ
    private const string ClearSave = "ClearSave";
    /// <summary>
    /// The key is the base name plus the index; for example i = 3 gives "ClearSave3".
    /// </summary>
    public static void ClearRecord(int i, int value)
    {
        PlayerPrefs.SetInt(ClearSave + i, value);
    }
    public static int ClearLoad(int i)
    {
        // A slot that was never recorded loads as 0.
        return PlayerPrefs.GetInt(ClearSave + i, 0);
    }

    //どのステージかセーブ
    private const string StageSave = "StageSave";
    public static void StageRecord(int i, string value)
    {
        // Same key scheme as ClearRecord: i = 2 writes "StageSave2".
        PlayerPrefs.SetString(StageSave + i, value);
    }
    public static string StageLoad(int i)
    {
        // An unrecorded slot loads as an empty string, which callers can test with
        // string.IsNullOrEmpty.
        return PlayerPrefs.GetString(StageSave + i, string.Empty);
    }

    //遊んでいるステージ
    private const string NewStageSave = "NewStageSave";
    public static string NewStage
    {
        get
        {
            // Empty until a stage has been stored.
            return PlayerPrefs.GetString(NewStageSave, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(NewStageSave, value);
        }
    }

    //タイトルで開いてるページセーブ
    private const string SelectBackSave = "SelectBackSave";
    public static int SelectBack
    {
        get
        {
            // The default of -1 lets callers tell "never saved" apart from a stored page 0.
            return PlayerPrefs.GetInt(SelectBackSave, -1);
        }
        set
        {
            PlayerPrefs.SetInt(SelectBackSave, value);
        }
    }

    //プレイヤーたちの履歴のデータ保存
    private const string PreHistorySave = "PreHistorySave";
    public static void PreHistoryRecord(int i, string value)
    {
        // One string per index under "PreHistorySave" + i.
        PlayerPrefs.SetString(PreHistorySave + i, value);
    }
    public static string PreHistoryLoad(int i)
    {
        // Unrecorded indexes return an empty string.
        return PlayerPrefs.GetString(PreHistorySave + i, string.Empty);
    }

    //プレイヤーたちの移動数
    private const string PreMoveCountSave = "PreMoveCountSave";
    public static void PreMoveCountRecord(int i, int value)
    {
        // Per-index int under "PreMoveCountSave" + i; unrecorded indexes load as 0.
        PlayerPrefs.SetInt(PreMoveCountSave + i, value);
    }
    public static int PreMoveCountLoad(int i)
    {
        return PlayerPrefs.GetInt(PreMoveCountSave + i, 0);
    }

    //プレイヤーたちの時間
    private const string PreTimeSave = "PreTimeSave";
    public static void PreTimeSaveRecord(int i, int value)
    {
        // Per-index int under "PreTimeSave" + i; unrecorded indexes load as 0.
        PlayerPrefs.SetInt(PreTimeSave + i, value);
    }
    public static int PreTimeSaveLoad(int i)
    {
        return PlayerPrefs.GetInt(PreTimeSave + i, 0);
    }

    //あと何回挑戦したらヒントをもらえるか
    private const string PreHintSave = "PreHintSave";
    public static void PreHintSaveRecord(int i, int value)
    {
        // Per-index counter under "PreHintSave" + i, starting at 0 for unrecorded indexes.
        PlayerPrefs.SetInt(PreHintSave + i, value);
    }
    public static int PreHintSaveLoad(int i)
    {
        return PlayerPrefs.GetInt(PreHintSave + i, 0);
    }

    //きてくれたらコインをくれるまで何回加入するか
    private const string CameBackSave = "CameBackSave";
    public static void CameBackRecord(int i, int value)
    {
        // Per-index counter under "CameBackSave" + i, 0 until it is first recorded.
        PlayerPrefs.SetInt(CameBackSave + i, value);
    }
    public static int CameBackLoad(int i)
    {
        return PlayerPrefs.GetInt(CameBackSave + i, 0);
    }

    //画面に出てるモードであと何回挑戦したらヒントをもらえるか
    private const string ChallengeCountSave = "ChallengeCountSave";
    public static void ChallengeCountRecord(int i, int value)
    {
        // Per-index counter under "ChallengeCountSave" + i, 0 until it is first recorded.
        PlayerPrefs.SetInt(ChallengeCountSave + i, value);
    }
    public static int ChallengeCountLoad(int i)
    {
        return PlayerPrefs.GetInt(ChallengeCountSave + i, 0);
    }

    //自動チェック機能の補完マスON
    private const string CompBatuSave = "CompBatuSave";
    public static int CompBatu
    {
        get
        {
            // Defaults to 1 (on). SettingManager writes only 0 or 1 here and treats exactly 1 as
            // on.
            return PlayerPrefs.GetInt(CompBatuSave, 1);
        }
        set
        {
            PlayerPrefs.SetInt(CompBatuSave, value);
        }
    }

    //自動チェック機能の余白マスON
    private const string SpaceBatuSave = "SpaceBatuSave";
    public static int SpaceBatu
    {
        get
        {
            // Defaults to 0 (off); 1 means on in SettingManager.
            return PlayerPrefs.GetInt(SpaceBatuSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(SpaceBatuSave, value);
        }
    }

    //行列ヒントを表示するか
    private const string DrakNumSave = "DrakNumSave";
    public static int DrakNum
    {
        get
        {
            // Defaults to 0 (off); 1 means on.
            return PlayerPrefs.GetInt(DrakNumSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(DrakNumSave, value);
        }
    }

    //白黒ミスマス時に光るようにするか
    private const string ErrorFlashSave = "ErrorFlashSave";
    public static int ErrorFlash
    {
        get
        {
            // Defaults to 0 (off); 1 means on.
            return PlayerPrefs.GetInt(ErrorFlashSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(ErrorFlashSave, value);
        }
    }

    //BGMオンオフ
    private const string BgmVolumeSave = "BgmVolumeSave";
    public static float BgmVolume
    {
        get
        {
            // Defaults to 1.0. SettingManager writes only 1.0 or 0.0 and shows the toggle as on
            // only for exactly 1.0, so any other stored value appears as off.
            return PlayerPrefs.GetFloat(BgmVolumeSave, 1.0f);
        }
        set
        {
            PlayerPrefs.SetFloat(BgmVolumeSave, value);
        }
    }

    //SEオンオフ
    private const string SeVolumeSave = "SeVolumeSave";
    public static float SeVolume
    {
        get
        {
            // Same 1.0 / 0.0 convention as BgmVolume.
            return PlayerPrefs.GetFloat(SeVolumeSave, 1.0f);
        }
        set
        {
            PlayerPrefs.SetFloat(SeVolumeSave, value);
        }
    }

    //ゲーム中のコントローラーの位置
    private const string ControllerModeSave = "ControllerModeSave";
    public static int ControllerMode
    {
        get
        {
            // Defaults to 0.
            return PlayerPrefs.GetInt(ControllerModeSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(ControllerModeSave, value);
        }
    }

    //ゲーム中のコントローラーのスピード
    private const string KeySpeedSave = "KeySpeedSave";
    public static int KeySpeed
    {
        get
        {
            // Defaults to 2, unlike the neighbouring controller settings, which default to 0.
            return PlayerPrefs.GetInt(KeySpeedSave, 2);
        }
        set
        {
            PlayerPrefs.SetInt(KeySpeedSave, value);
        }
    }

    //ゲーム中の移動位置
    private const string KeyPositionSave = "KeyPositionSave";
    public static int KeyPosition
    {
        get
        {
            // Defaults to 0.
            return PlayerPrefs.GetInt(KeyPositionSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KeyPositionSave, value);
        }
    }


    //タイトル画面に表示する総プレイ時間
    private const string TotalPlayTimeSave = "TotalPlayTimeSave";
    public static int TotalPlayTime
    {
        get
        {
            // Stored as an int that starts at 0.
            return PlayerPrefs.GetInt(TotalPlayTimeSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TotalPlayTimeSave, value);
        }
    }
    //タイトル画面に表示する総プレイ回数
    private const string TotalPlayCountSave = "TotalPlayCountSave";
    public static int TotalPlayCount
    {
        get
        {
            // Starts at 0; callers read, add and write it back.
            return PlayerPrefs.GetInt(TotalPlayCountSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TotalPlayCountSave, value);
        }
    }
    //タイトル画面に表示する総クリア回数
    private const string TotalClearCountSave = "TotalClearCountSave";
    public static int TotalClearCount
    {
        get
        {
            // Starts at 0; callers read, add and write it back.
            return PlayerPrefs.GetInt(TotalClearCountSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(TotalClearCountSave, value);
        }
    }

    //ヘルプを開いたかどうか
    private const string HelpOpenSave = "HelpOpenSave";
    public static int HelpOpen
    {
        get
        {
            // Defaults to 0 until a value is stored.
            return PlayerPrefs.GetInt(HelpOpenSave, 0);
        }
        set
        {
            PlayerPrefs.SetInt(HelpOpenSave, value);
        }
    }
}

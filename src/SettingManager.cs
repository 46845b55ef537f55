/*
 * Runs the settings panel. Start copies saved SaveData values into six toggles. Each toggle
 * handler writes its value back to SaveData, plays a click when the setting turns on, and, if a
 * GameController is assigned, immediately redraws or clears the matching board aids. ChangeFlag
 * opens and closes the panel and pauses the game while it is open. LanguageChange switches between
 * Japanese and English, stores the choice and saves PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
    /// <summary>
    /// Opening and pause state are driven from this one flag.
    /// </summary>
    private bool openFlg;  //開いてるかどうか

    [SerializeField]
    private GameController gameController;  //ポーズされるのう
    [SerializeField]
    private Animator animator;  //出現アニメーション
    [SerializeField]
    private GameObject cover;  //黒いカバー

    //ゲーム中の設定---------------------
    [SerializeField]
    private Toggle toggle1;  //完成状況トグル
    [SerializeField]
    private Toggle toggle2;  //余白マス設定トグル
    [SerializeField]
    private Toggle toggle3;  //行列ヒントトグル
    [SerializeField]
    private Toggle toggle4;  //ミスマスフラッシュトグル
    [SerializeField]
    private Toggle toggle5;  //BGM設定
    [SerializeField]
    private Toggle toggle6;  //SE設定

    //言語設定
    [SerializeField]
    private Image language;
    [SerializeField]
    private Sprite[] languageSpr;

    [SerializeField]
    private string se_Push;  //押したときなるSEの名前

    /// <summary>
    /// Setting isOn in Start raises each Toggle's onValueChanged, so any handler wired to it runs.
    /// This flag keeps those calls silent.
    /// </summary>
    private bool seOff = true;  //SEを鳴らさず初期化するために使う

    // Start is called before the first frame update
    void Start()
    {
        // The panel starts closed, and the game is unpaused if a GameController is assigned.
        openFlg = false;
        if (gameController != null) gameController.pauseFlg = openFlg;

        seOff = true;
        // Only a stored value of exactly 1 turns a toggle on.
        toggle1.isOn = SaveData.CompBatu == 1 ? true : false;
        toggle2.isOn = SaveData.SpaceBatu == 1 ? true : false;
        toggle3.isOn = SaveData.DrakNum == 1 ? true : false;
        toggle4.isOn = SaveData.ErrorFlash == 1 ? true : false;
        // Exact float comparison; the handlers below only ever store 1.0 or 0.0.
        toggle5.isOn = SaveData.BgmVolume == 1.0f ? true : false;
        toggle6.isOn = SaveData.SeVolume == 1.0f ? true : false;
        seOff = false;

        //言語関連
        if (language != null) language.sprite = languageSpr[(int)Language.NowLanguage];
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeFlag()
    {
        // One button both opens and closes the panel.
        openFlg = !openFlg;
        if (gameController != null) gameController.pauseFlg = openFlg;
        if (animator != null)
        {
            if (openFlg)
                animator.SetTrigger("Open");
            else
                animator.SetTrigger("Close");
        }
        // The dark cover is shown only while the panel is open.
        if (cover != null) cover.SetActive(openFlg);
    }

    public void CompBatuChangeValue()
    {
        // A click sound plays only when the setting turns on, never when it turns off.
        SaveData.CompBatu = toggle1.isOn ? 1 : 0;
        if (SaveData.CompBatu == 1 && !seOff) SoundManager.PlaySe(se_Push);

        if (gameController != null)
        {
            if (SaveData.CompBatu == 0)
            {
                // ResetAutoData clears the automatic marks of both features, so the other feature
                // is redrawn if it is still on.
                gameController.ResetAutoData();
                if (SaveData.SpaceBatu == 1) gameController.SpaceBatuDraw();  //余白設定だけオンなら自動チェックオフのやつをしなくては意味ない
            }
            else
                gameController.CompBatuDraw();
        }
    }

    public void SpaceBatuChangeValue()
    {
        // Mirror of CompBatuChangeValue with the two features swapped.
        SaveData.SpaceBatu = toggle2.isOn ? 1 : 0;
        if (SaveData.SpaceBatu == 1 && !seOff) SoundManager.PlaySe(se_Push);

        if (gameController != null)
        {
            if (SaveData.SpaceBatu == 0)
            {
                // Clears the marks of both features before the other feature is redrawn.
                gameController.ResetAutoData();
                if (SaveData.CompBatu == 1) gameController.CompBatuDraw();  //完成設定だけオンなら自動チェックオフのやつをしなくては意味ない
            }
            else
                gameController.SpaceBatuDraw();
        }
    }

    public void DrakNumChangeValue()
    {
        // Turning the setting off removes the row and column hint text; turning it on draws it.
        SaveData.DrakNum = toggle3.isOn ? 1 : 0;
        if (SaveData.DrakNum == 1 && !seOff) SoundManager.PlaySe(se_Push);

        if (gameController != null)
        {
            if (SaveData.DrakNum == 0)
            {
                gameController.ResetDrakText();
            }
            else
            {
                gameController.DrakText();
            }
        }
    }

    public void ErrorFlashChangeValue()
    {
        // Turning the setting on draws the error flashes; turning it off removes them.
        SaveData.ErrorFlash = toggle4.isOn ? 1 : 0;
        if (SaveData.ErrorFlash == 1 && !seOff) SoundManager.PlaySe(se_Push);

        if (gameController != null)
        {
            if (SaveData.ErrorFlash == 1)
            {
                gameController.ErrorFlashDraw();
            }
            else
            {
                gameController.ResetErrorFlashDraw();
            }
        }
    }

    public void BGMChangeValue()
    {
        // The stored volume is always exactly 1.0 or 0.0, which matches the check in Start.
        if (toggle5.isOn)
            SaveData.BgmVolume = 1.0f;
        else
            SaveData.BgmVolume = 0.0f;

        // Applied to SoundManager straight away, so the change is heard without reloading.
        SoundManager.Volume.Bgm = SaveData.BgmVolume;
        if (toggle5.isOn && !seOff) SoundManager.PlaySe(se_Push);
    }

    public void SEChangeValue()
    {
        if (toggle6.isOn)
            SaveData.SeVolume = 1.0f;
        else
            SaveData.SeVolume = 0.0f;

        // The SE volume is set before the click plays, so the click that confirms turning SE on
        // can be heard.
        SoundManager.Volume.Se = SaveData.SeVolume;
        if (toggle6.isOn && !seOff) SoundManager.PlaySe(se_Push);
    }

    public void LanguageChange()
    {
        // Plays the click before the language changes, regardless of the current language.
        if (!seOff) SoundManager.PlaySe(se_Push);

        //フラグ(インクリメント)
        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                //日本語状態でボタンを押した場合必ず英語に切り替わる
                Language.NowLanguage = Language.LANGUAGE.English;
                break;
            case Language.LANGUAGE.English:
                //英語状態でボタンを押した場合必ず日本語に切り替わる
                Language.NowLanguage = Language.LANGUAGE.Japanese;
                break;
            // Any other language stays unchanged, but it is still stored below.
            default:
                break;
        }

        //スプライト変更
        language.sprite = languageSpr[(int)Language.NowLanguage];

        //取得(セーブ)
        Language.LanguageKey = (int)Language.NowLanguage;
        // Also flushes every unsaved SaveData write, including the toggle settings.
        PlayerPrefs.Save();                 //強制的に保存

        // Runs after the key is stored, so the new language is both applied and persisted.
        Language.SetLanguage();
    }
}

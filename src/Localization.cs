/*
 * A ScriptableObject, loaded lazily from Resources, that maps keys to per-language strings and
 * tracks registered Text components and LocalizationImages. SetLocalizationText registers a Text
 * with its key, keeping one entry per Text, and fills it. Initialize sets the current language and
 * refreshes every registered Text and image. Language names are matched against _languages to give
 * the index into each KeyValue's values; unknown names map to index 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Localization : ScriptableObject
{
    private const string LocalizationPath = "Localization";

    [SerializeField] string[] _languages = null;    //言語の配列
    [SerializeField] string[] _keys = null;     //キーの配列
    /// <summary>
    /// Each entry's values follow the same order as _languages.
    /// </summary>
    [SerializeField] List<KeyValue> _data = null;   //データのリスト（0が日本語、１が英語）
    [SerializeField] char _split = '\t';
    [SerializeField] string _mainLanguage = "Japanese"; //今の言語

    /// <summary>
    /// Created with Instantiate, so language changes alter a runtime copy and not the loaded asset.
    /// </summary>
    static Localization _instance = null;   //インスタンス
    List<KeyAndUGUIText> _keyAndUGUITextList = new List<KeyAndUGUIText>();  //テキスト

    List<LocalizationImage> _lcalizationImageList = new List<LocalizationImage>();  //画像

    int GetLanguageIndex()
    {
        return GetLanguageIndex(_mainLanguage);
    }
    /// <summary>
    /// Linear search by exact string. An unknown or null name returns 0, e.g. "French" picks the
    /// first language.
    /// </summary>
    public static int GetLanguageIndex(string mainLanguage)
    {
        for (int i = 0, max = Instance._languages.Length; i < max; i++)
        {
            if (Instance._languages[i] == mainLanguage)
            {
                return i;
            }
        }
        return 0;
    }

    #region インスタンス
    /// <summary>
    /// 言語クラスのインスタンス
    /// </summary>
    public static Localization Instance
    {
        get
        {
            if (_instance == null)
            {
                Localization temp = Resources.Load<Localization>(LocalizationPath);
                _instance = Instantiate<Localization>(temp);
            }
            return _instance;
        }
    }
    #endregion

    #region データ
    /// <summary>
    /// データ取得
    /// </summary>
    public static List<KeyValue> Data
    {
        get { return Instance._data; }
    }
    #endregion

    #region 現在の言語
    /// <summary>
    /// 今の言語取得
    /// </summary>
    public static string CurrentLanguage
    {
        get { return Instance._mainLanguage; }
    }
    #endregion

    #region 言語の配列
    /// <summary>
    /// 言語配列
    /// </summary>
    public static string[] Languages
    {
        get
        {
            return Instance._languages;
        }
    }
    #endregion

    #region キー取得
    /// <summary>
    /// キー配列
    /// </summary>
    public static string[] Keys
    {
        get { return Instance._keys; }
    }
    #endregion

    #region 言語設定変更
    /// <summary>
    /// 言語設定変更
    /// </summary>
    public static bool Initialize(string language)
    {
        return Instance._Initialize(language);
    }
    /// <summary>
    /// 言語設定変更
    /// </summary>
    public bool _Initialize()
    {
        return _Initialize(_mainLanguage);
    }

    /// <summary>
    /// 言語設定変更
    /// </summary>
    public bool _Initialize(string language)
    {
        // Stored first so GetLanguageIndex() below already uses the new language.
        _mainLanguage = language;//現在の言語を設定

        //テキストリスト作成
        if (_keyAndUGUITextList == null)
        {
            _keyAndUGUITextList = new List<KeyAndUGUIText>();
        }

        //nullのやつを消す
        for (int i = _keyAndUGUITextList.Count - 1; i >= 0; i--)
        {
            if (_keyAndUGUITextList[i] == null)
            {
                _keyAndUGUITextList.RemoveAt(i);
            }
        }

        for (int i = 0, max = _keyAndUGUITextList.Count; i < max; i++)
        {
            // Every binding is refilled from _data; keys missing in the current language give
            // empty text.
            _keyAndUGUITextList[i].Set(_data, GetLanguageIndex(), _languages);//カレントの言語を設定する
        }

        // Images refresh through their own ChangeImage, which reads CurrentLanguage set above.
        for (int i = 0, max = _lcalizationImageList.Count; i < max; i++)
        {
            _lcalizationImageList[i].ChangeImage();
        }


        // Always returns true.
        return true;
    }
    #endregion

    #region ローカライゼーションTextを設定
    /// <summary>
    /// ローカライゼーションTextを設定
    /// </summary>
    public static void SetLocalizationText(string key, ref Text text)
    {
        Instance._SetLocalizationText(key, ref text);
    }
    /// <summary>
    /// ローカライゼーションTextを設定
    /// </summary>
    public void _SetLocalizationText(string key, ref Text text)
    {
        _SetLocalizationText(key, ref text, _mainLanguage);
    }

    /// <summary>
    /// ローカライゼーションTextを設定
    /// </summary>
    public static void SetLocalizationText(string key, ref Text text, string language)
    {
        Instance._SetLocalizationText(key, ref text, language);
    }
    /// <summary>
    /// ローカライゼーションTextを設定
    /// </summary>
    public void _SetLocalizationText(string key, ref Text text, string language)
    {
        // Null text, an empty key or a null list returns without registering or writing anything.
        if (text == null || string.IsNullOrEmpty(key) || _keyAndUGUITextList == null)
        {
            return;
        }
        // Registers and fills in one step. The language argument only affects this fill; a later
        // Initialize refills with the current language.
        KeyAndUGUIText temp = SetKeyAndUGUIText(key, ref text);
        temp.Set(_data, GetLanguageIndex(language), _languages);

    }
    #endregion

    #region ローカライゼーションImageをセットする
    /// <summary>
    /// ローカライゼーションImageをセットする
    /// </summary>
    public static void SetLocalizationImage(LocalizationImage localizationImage)
    {
        // Reference-equal duplicates are ignored, so re-enabling an image does not register it
        // twice.
        for (int i = 0; i < Instance._lcalizationImageList.Count; i++)
        {
            if (Instance._lcalizationImageList[i] == localizationImage)
            {
                return;
            }
        }
        Instance._lcalizationImageList.Add(localizationImage);
    }
    #endregion

    #region KeyAndUGUIText
    /// <summary>
    /// KeyAndUGUITextをセットする
    /// </summary>
    private KeyAndUGUIText SetKeyAndUGUIText(string key, ref Text text)
    {
        // The loop returns a match directly, so temp is still null here whenever the loop finds
        // none.
        KeyAndUGUIText temp = null;


        //古いtextのcomponentは有無を言わさず削除して、一つにまとめる
        for (int i = _keyAndUGUITextList.Count - 1; i >= 0; i--)
        {
            // Entries whose Text compares null are dropped during the search; Unity's overloaded
            // == also treats destroyed components as null.
            bool isNull = _keyAndUGUITextList[i].text == null;
            if (isNull)
            {
                _keyAndUGUITextList.RemoveAt(i);
                continue;
            }

            // A Text that is already registered just gets its key replaced, so each Text has one
            // binding and the last key wins.
            if (_keyAndUGUITextList[i].text == text)
            {
                _keyAndUGUITextList[i].key = key;
                return _keyAndUGUITextList[i];
            }
        }

        if (temp == null)
        {
            temp = new KeyAndUGUIText(key, text);
            _keyAndUGUITextList.Add(temp);
        }
        return temp;
    }
    #endregion

    #region テキスト取得
    /// <summary>
    /// テキスト取得
    /// </summary>
    public static string GetText(string key)
    {
        return Instance._GetText(key);
    }

    /// <summary>
    /// テキスト取得
    /// </summary>
    string _GetText(string key)
    {

        // The key has to exist and have a value at the current index; an unknown key yields null
        // here and reading values then throws.
        KeyValue keyValue = GetKeyValue(key, Instance._data);

        return keyValue.values[GetLanguageIndex()];
    }
    #endregion

    #region KeyValue取得
    /// <summary>
    /// キーと値のペアを取得
    /// </summary>
    public static KeyValue GetKeyValue(string key, List<KeyValue> data)
    {
        // Null data returns null, the same as an unknown key.
        if (data == null)
        {
            return null;
        }

        for (int i = 0, max = data.Count; i < max; i++)
        {
            // With duplicate keys, the first match wins.
            if (data[i].key == key)
            {
                return data[i];
            }
        }

        return null;
    }
    #endregion

    #region UGUIText格納用クラス
    /// <summary>
    /// UGUIText格納用クラス
    /// </summary>
    [Serializable]
    class KeyAndUGUIText
    {
        [SerializeField] public string key;  //指定したキー
        [SerializeField] public Text text;  //テキスト
        public KeyAndUGUIText(string key, Text text)
        {
            this.key = key;
            this.text = text;
        }
        /// <summary>
        /// The overloads chain: language-array check, then data check, then lookup, then the write
        /// to the Text.
        /// </summary>
        public void Set(List<KeyValue> data, int use, string[] language)
        {
            Set(data, use, key, language);
        }
        public void Set(List<KeyValue> data, int use, string key, string[] language)
        {
            // With no languages, nothing is written and the Text keeps its old content.
            if (language == null || language.Length == 0)
            {
                //言語がない
                return;
            }
            Set(data, use, key);
        }

        public void Set(List<KeyValue> data, int language)
        {
            Set(data, language, key);
        }
        public void Set(List<KeyValue> data, int language, string key)
        {
            if (data == null)
            {
                return;
            }

            this.key = key;
            KeyValue temp = GetKeyValue(this.key, data);
            // A missing key, null values, or too few values (e.g. 1 value at index 1) write an
            // empty string.
            if (temp == null || temp.values == null || temp.values.Count <= language)
            {
                Set(string.Empty);
            }
            else
            {
                Set(temp.values[language]);
            }
        }

        public bool Set(string text)
        {
            // Returns false when the Text is gone; the callers here ignore the result.
            if (this.text == null)
            {
                return false;
            }
            this.text.text = text;
            return true;
        }
    }
    #endregion

    #region KeyValue
    /// <summary>
    /// キーと値のペア
    /// </summary>
    [Serializable]
    public class KeyValue
    {
        [SerializeField] public string key;    //キー
        [SerializeField] public List<string> values;   //データ
        public KeyValue(string key, List<string> value)
        {
            this.key = key;
            this.values = value;
        }
    }
    #endregion
}

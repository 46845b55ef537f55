/*
 * Resolves the UI language. A key saved in PlayerPrefs wins; otherwise the device's system
 * language chooses Japanese or English. The enum name is then passed to Localization.Initialize.
 */
using UnityEngine;

public class Language : MonoBehaviour
{
    public enum LANGUAGE
    {
        Japanese,
        English
    }

    private const string LanguageKeySave = "LanguageKeySave";

    public static int LanguageKey
    {
        // -1 means nothing saved. Saved values are cast to LANGUAGE, so 0 is Japanese and 1 is
        // English.
        get { return PlayerPrefs.GetInt(LanguageKeySave, -1); }
        set { PlayerPrefs.SetInt(LanguageKeySave, value); }
    }

    public static LANGUAGE NowLanguage = LANGUAGE.Japanese;

    public static void SetLanguage()
    {
        if (LanguageKey == -1)
        {
            if (Application.systemLanguage.ToString() == "Japanese")
            {
                NowLanguage = LANGUAGE.Japanese;
            }
            else
            {
                NowLanguage = LANGUAGE.English;
            }
        }
        else
        {
            NowLanguage = (LANGUAGE)LanguageKey;
        }
        // The name, e.g. "English", has to match an entry of Localization's languages; no match
        // falls back to index 0.
        Localization.Initialize(NowLanguage.ToString());
    }

}

/*
 * Same binding as LocalizationUGUI, but the key is an integer looked up as its decimal string,
 * e.g. 12 looks up "12".
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LocalizationUGUICustom : MonoBehaviour
{
    public Text text;
    public int key;

    private void OnEnable()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        Localization.SetLocalizationText(key.ToString(), ref text);
    }
}

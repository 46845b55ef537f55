/*
 * Swaps an Image's sprite to match the current language. On enable it registers with Localization,
 * so each language change calls ChangeImage again, then picks the sprite at the position of
 * CurrentLanguage in Languages. imageList must follow Localization's language order. It also runs
 * in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LocalizationImage : MonoBehaviour
{
    public Image image;
    public int index;
    public List<Sprite> imageList = new List<Sprite>();
    private void OnEnable()
    {
        // An empty list skips registration, so this component is never updated.
        if (imageList.Count == 0)
        {
            return;
        }

        Localization.SetLocalizationImage(this);
        ChangeImage();
    }

    /// <summary>
    /// 今の言語に合わせた画像に変更する
    /// </summary>
    public void ChangeImage()
    {
        // If the current language is not in Languages, the sprite stays unchanged; there is no
        // fallback to index 0 here.
        for (int i = 0, max = Localization.Languages.Length; i < max; i++)
        {
            if (Localization.Languages[i] == Localization.CurrentLanguage)
            {
                ChangeImage(i);
                break;
            }
        }
    }

    /// <summary>
    /// 指定した言語番号の画像に変更する
    /// </summary>
    public void ChangeImage(int index)
    {
        // Unity's overloaded == makes a destroyed component equal null, so GetComponent is not
        // called on one.
        if (this != null && image == null)
        {
            image = GetComponent<Image>();
        }

        if (image != null)
        {
            // index must be below imageList.Count.
            image.sprite = imageList[index];
        }
    }
}

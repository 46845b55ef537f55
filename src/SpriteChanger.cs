/*
 * Swaps a UI Image between a released sprite (index 0) and a pressed sprite (index 1), picked from
 * the array for the current language, as a pointer presses and releases. OnPointerDown shows the
 * pressed sprite and sets buttonDownFlg. Update calls ButtonUpCheck every frame, and it restores
 * the released sprite only when the left mouse button goes up while that flag is set.
 * OnPointerExit clears the flag and restores the released sprite, so a later release away from the
 * button changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 画像の切り替え
/// </summary>
public class SpriteChanger : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    [SerializeField] private Image image = null;        //表示するImage
    [SerializeField] private Sprite[] spriteList = null; //表示するSpriteの配列
    [SerializeField] private Sprite[] spriteListEN = null;    //英語の時に表示するSpriteの配列

    private bool buttonDownFlg = false; //ボタンが押されているかのフラグ

    private void Start()
    {
        // Falls back to the Japanese sprites so the English branch still has an array to index
        // when none is assigned; each array needs at least two entries.
        if (spriteListEN == null)
        {
            spriteListEN = spriteList;
        }
    }

    private void Update()
    {
        ButtonUpCheck();
    }

    /// <summary>
    /// ボタンを離した判定
    /// </summary>
    public void ButtonUpCheck()
    {
        // The release is polled globally, so the flag limits it to presses that began on this
        // button.
        if (Input.GetMouseButtonUp(0) && buttonDownFlg)
        {
            buttonDownFlg = false;

            // Languages other than Japanese and English leave the sprite unchanged.
            switch (Language.NowLanguage)
            {
                case Language.LANGUAGE.Japanese:
                    image.sprite = spriteList[0];
                    break;
                case Language.LANGUAGE.English:
                    image.sprite = spriteListEN[0];
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// ボタンが押された時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        buttonDownFlg = true;

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                image.sprite = spriteList[1];
                break;
            case Language.LANGUAGE.English:
                image.sprite = spriteListEN[1];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ボタン範囲外になった時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        buttonDownFlg = false;

        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                image.sprite = spriteList[0];
                break;
            case Language.LANGUAGE.English:
                image.sprite = spriteListEN[0];
                break;
            default:
                break;
        }
    }
}

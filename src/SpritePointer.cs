/*
 * Drives a hold-to-repeat on-screen button for the GameController. OnPointerDown plays an optional
 * sound effect and marks the button held, both here and in gm.conButtonPushed. It also records the
 * cursor number, shows the pressed sprite and sends one action chosen by mode. While the button is
 * held, ButtonUpCheck runs from Update every frame and resends that action, and it calls
 * ButtonControllerPush while the cursor number still equals the recorded one. Releasing the left
 * mouse button or leaving the button clears both held flags and restores the released sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpritePointer : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{

    private bool buttonDownFlg = false;
    [SerializeField] private GameController gm = null;
    /// <summary>
    /// Picks the GameController action: 1 calls FillButton, 2 BatuButton and 3 MarkButton, while
    /// any other value, including the default 0, falls back to FillButton.
    /// </summary>
    [SerializeField] private int mode = 0;

    [SerializeField] private Image image = null;        //表示するImage
    [SerializeField] private Sprite[] spriteList = null; //表示するSpriteの配列
    [SerializeField] private Sprite[] spriteListEN = null;    //英語の時に表示するSpriteの配列

    /// <summary>
    /// Cursor number captured at press, which ButtonUpCheck compares against to decide whether to
    /// repeat ButtonControllerPush.
    /// </summary>
    private int downNum = 0;
    private Vector3 downPositin = Vector3.zero;

    [SerializeField] private string seString = string.Empty;

    private void Start()
    {
        if (spriteListEN == null)
        {
            spriteListEN = spriteList;
        }
    }

    private void Update()
    {
        ButtonUpCheck();
    }

    public void ButtonUpCheck()
    {
        // Runs on every frame while the button is held, so the action is resent once per frame
        // rather than once per press, and the pressed sprite is reapplied each time.
        if (buttonDownFlg)
        {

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

            switch (mode)
            {
                case 1:
                    gm.FillButton();
                    break;
                case 2:
                    gm.BatuButton();
                    break;
                case 3:
                    gm.MarkButton();
                    break;
                default:
                    gm.FillButton();
                    break;

            }

            // For example, if the press happened at cursor 4 and gm now reports 5, this frame
            // still sends the mode action but skips ButtonControllerPush.
            if (gm.GetCarsolNum() == downNum)
            {
                gm.ButtonControllerPush();
            }
        }

        // The release check comes after the repeat block, so the frame of release still sends one
        // more action before the flag clears.
        if (Input.GetMouseButtonUp(0) && buttonDownFlg)
        {
            buttonDownFlg = false;
            gm.conButtonPushed = buttonDownFlg;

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

    public void OnPointerDown(PointerEventData eventData)
    {

        if (seString != string.Empty)
        {
            SoundManager.PlaySe(seString);
        }

        downPositin = Input.mousePosition;

        buttonDownFlg = true;
        // Mirrored into gm so the GameController can see the button is held, and every path that
        // clears buttonDownFlg clears it there too.
        gm.conButtonPushed = buttonDownFlg;
        downNum = gm.GetCarsolNum();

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

        switch (mode)
        {
            case 1:
                gm.FillButton();
                break;
            case 2:
                gm.BatuButton();
                break;
            case 3:
                gm.MarkButton();
                break;
            default:
                gm.FillButton();
                break;
        }

        // The press itself calls ButtonControllerPush unconditionally, since downNum was just
        // taken from the same cursor number.
        gm.ButtonControllerPush();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the button stops the repeat and clears the game controller's held state.
        buttonDownFlg = false;
        gm.conButtonPushed = buttonDownFlg;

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

    public void OnPointerEnter(PointerEventData eventData)
    {
    }
}

/*
 * Runs the stage select screen: a genre list plus one hidden stage page per genre. Start builds a
 * genre button and a StagePageCreate page for every entry in StageData.stringGenreData, then
 * reopens the page stored in SaveData.SelectBack, if any. Genre buttons call GenreDown, and
 * GenreUpCheck polls the mouse each frame with the same 30 pixel cancel rule as the stage pages. A
 * valid release hides the genre list and shows that genre's page. BackButton closes an open page,
 * or returns to the Title scene when none is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StageSelectManager : MonoBehaviour
{
    [SerializeField]
    private GameObject genreObj = null;

    [SerializeField]
    private StagePageCreate stageObj = null;

    [SerializeField]
    private Transform stageParent = null;

    [SerializeField]
    private GenreItem genreItem;  // ジャンルパネルの元オブジェクト

    [SerializeField]
    private string se_Push = string.Empty;

    private bool buttonDownFlg = false;

    private Image chooseButtonStageImage = null;

    [SerializeField] private Sprite buttonSprite1 = null;
    [SerializeField] private Sprite buttonSprite2 = null;

    [SerializeField] private Sprite beginnerSprite1 = null;
    [SerializeField] private Sprite beginnerSprite2 = null;

    /// <summary>
    /// Indexed by genre id, so stageList[id] is the page for genre id.
    /// </summary>
    private List<StagePageCreate> stageList = new List<StagePageCreate>();
    private List<GenreItem> genreList = new List<GenreItem>();

    private Vector3 downPositin = Vector3.zero;
    private Vector3 upPositin = Vector3.zero;

    /// <summary>
    /// Genre id of the last pressed button; it is also the page that BackButton closes.
    /// </summary>
    private int chooseButtonGenreNumber = 1;

    private void Start()
    {
        GenreNodeCreate();

        StagePageCreate();

        // A value of -1 means there is no genre to return to; any other value opens its page at
        // once and is reset so later visits start on the genre list.
        if (SaveData.SelectBack != -1)
        {
            chooseButtonGenreNumber = SaveData.SelectBack;
            genreObj.SetActive(false);
            stageList[SaveData.SelectBack].gameObject.SetActive(true);
            SaveData.SelectBack = -1;
        }
    }

    /// <summary>
    /// ジャンルボタンをすべて作成
    /// </summary>
    private void GenreNodeCreate()
    {
        for(int i = 0; i < StageData.stringGenreData.Length; i++)
        {
            GenreItem instance = Instantiate(genreItem);

            instance.SetInfo(i, this);

            // Each copy is placed under the template's parent with the template's scale and exact
            // local position.
            instance.transform.SetParent(genreItem.transform.parent);
            instance.transform.localScale = genreItem.transform.localScale;

            instance.transform.localPosition = new Vector3(
                genreItem.transform.localPosition.x,
                genreItem.transform.localPosition.y,
                genreItem.transform.localPosition.z
                );

            instance.gameObject.SetActive(true);
            genreList.Add(instance);
        }

        genreObj.SetActive(true);
    }

    private void StagePageCreate()
    {
        for (int i = 0; i < StageData.stringGenreData.Length; i++)
        {
            StagePageCreate instance = Instantiate(stageObj);

            // SetInfo builds each page's stage buttons before the page is parented and hidden.
            instance.SetInfo(i);

            instance.transform.SetParent(stageParent);
            instance.transform.localScale = Vector3.one;

            instance.transform.localPosition = Vector3.zero;

            // Pages start hidden, so only the genre list shows until a genre is chosen.
            instance.gameObject.SetActive(false);
            stageList.Add(instance);
        }

    }

    private void Update()
    {
        GenreUpCheck();
    }

    public void GenreDown(int id, Image image)
    {
        buttonDownFlg = true;
        chooseButtonGenreNumber = id;
        chooseButtonStageImage = image;

        if (chooseButtonStageImage != null)
        {
            chooseButtonStageImage.sprite = buttonSprite2;

            // Genre 0 uses its own pressed and normal sprites instead of the shared ones.
            if(chooseButtonGenreNumber == 0)
            {
                chooseButtonStageImage.sprite = beginnerSprite2;
            }
        }

        downPositin = Input.mousePosition;
    }

    public void GenreUpCheck()
    {
        float distance = 30f;

        if (buttonDownFlg == true)
        {
            Vector3 temp = Input.mousePosition;
            // Moving more than 30 pixels while held cancels the press and restores the normal
            // sprite.
            if (Vector3.Distance(downPositin, temp) > distance)
            {
                buttonDownFlg = false;

                if (chooseButtonStageImage != null)
                {
                    chooseButtonStageImage.sprite = buttonSprite1;

                    if (chooseButtonGenreNumber == 0)
                    {
                        chooseButtonStageImage.sprite = beginnerSprite1;
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            upPositin = Input.mousePosition;


            if (chooseButtonStageImage != null)
            {
                chooseButtonStageImage.sprite = buttonSprite1;

                if (chooseButtonGenreNumber == 0)
                {
                    chooseButtonStageImage.sprite = beginnerSprite1;
                }
            }

            // A page opens only when a press is still pending, a press point was recorded and the
            // release lands within 30 pixels of it; otherwise all press state resets.
            if (buttonDownFlg == false || downPositin == Vector3.zero || Vector3.Distance(downPositin, upPositin) > distance)
            {
                downPositin = Vector3.zero;
                upPositin = Vector3.zero;
                buttonDownFlg = false;

                return;
            }


            buttonDownFlg = false;
            SoundManager.PlaySe(se_Push);

            stageList[chooseButtonGenreNumber].gameObject.SetActive(true);
            genreObj.SetActive(false);
        }
    }

    public void BackButton()
    {
        // Any active page counts as open, but the page hidden is
        // stageList[chooseButtonGenreNumber], the genre last opened by Start or by a release.
        foreach (var page in stageList)
        {
            if (page.gameObject.activeSelf)
            {
                stageList[chooseButtonGenreNumber].gameObject.SetActive(false);
                genreObj.SetActive(true);
                return;
            }
        }

        // With no page open, back leaves for the Title scene.
        SceneManager.LoadScene("Title");
    }
}

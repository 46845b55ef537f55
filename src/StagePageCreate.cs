/*
 * Builds one page of stage buttons for a genre and turns a press-and-release on one of them into
 * loading the Game scene. SetInfo fetches the genre's stages and lays out a three-column grid of
 * StageItem copies. Each item calls StageDown on press, which records the stage and mouse position
 * and shows the pressed sprite. Update polls the mouse every frame: moving more than 30 pixels
 * cancels the press as a scroll, and a release near the press point stores the stage in
 * SaveData.DifficultLevel and loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StagePageCreate : MonoBehaviour
{
    [SerializeField]
    private StageItem stageItem;  // ステージパネルの元オブジェクト

    [SerializeField]
    private RectTransform scrollField = null;// stageItemを入れるもの

    [SerializeField]
    private Transform content;

    /// <summary>
    /// Set by StageDown; cleared when movement cancels the press or the button comes up.
    /// </summary>
    private bool buttonDownFlg = false;

    private Image chooseButtonStageImage = null;

    [SerializeField] private Sprite buttonSprite1 = null;
    [SerializeField] private Sprite buttonSprite2 = null;

    [SerializeField] private Sprite clearbuttonSprite1 = null;
    [SerializeField] private Sprite clearbuttonSprite2 = null;

    [SerializeField] private string se_Push = string.Empty;

    private List<StageItem> stageNodeList = new List<StageItem>();

    private float scrollInter = 185f;
    private float interbal = 150;   // ステージ間の横の長さ
    private float interbalY = 185;  // ステージ間の縦の長さ

    private List<StageDataClass> list = new List<StageDataClass>();

    private Vector3 downPositin = Vector3.zero;
    private Vector3 upPositin = Vector3.zero;

    /// <summary>
    /// Index into the full StageData.Instance.list, not into this genre's list.
    /// </summary>
    private int chooseButtonStageNumber = 1;

    public void SetInfo(int id)
    {
        list = StageData.Instance.GetGenreList(id);

        StageNodeCreate();
    }

    /// <summary>
    /// ステージボタンをすべて作成
    /// </summary>
    private void StageNodeCreate()
    {
        int count = list.Count; // ステージ数
        int wCount = 3;         // 横のステージ数

        // The content height fits every row: 7 stages in three columns need ceil(7/3) = 3 rows, so
        // 3 * 185 = 555.
        scrollField.sizeDelta = new Vector2(100, scrollInter * Mathf.Ceil((float)count / wCount));

        for (int i = 0; i < count; i++)
        {
            StageItem instance = Instantiate(stageItem);

            string stageName = string.Empty;

            switch (Language.NowLanguage)
            {
                case Language.LANGUAGE.Japanese:
                    stageName = list[i].theme;
                    break;

                case Language.LANGUAGE.English:
                    stageName = list[i].themeEn;
                    break;

                default:
                    stageName = list[i].theme;
                    break;
            }
            instance.SetInfo(stageName,
                list[i].sizeID,
                StageData.Instance.list.FindIndex(x => x == list[i]),
                this
             );

            instance.transform.SetParent(content);
            instance.transform.localScale = Vector3.one;

            // Stage i goes to column i % 3 and row i / 3, shifted by half a cell: stage 4 lands at
            // (150 + 75, -185 - 92.5) = (225, -277.5).
            float tempX = (float)(i % (wCount));
            float tempY = (float)(i / wCount);


            instance.transform.localPosition = new Vector3(
                interbal * tempX,
                interbalY * tempY * -1,
                0) + new Vector3(
                interbal * 0.5f,
                interbalY * 0.5f * -1,
                0)
                ;

            instance.gameObject.SetActive(true);
            stageNodeList.Add(instance);
        }
    }

    private void Update()
    {
        StageUpCheck();
    }

    public void StageDown(int id, Image image)
    {
        buttonDownFlg = true;
        chooseButtonStageNumber = id;
        chooseButtonStageImage = image;

        if(chooseButtonStageImage != null)
        {
            chooseButtonStageImage.sprite = buttonSprite2;

            if (SaveData.ClearLoad(chooseButtonStageNumber) == 1)
            {
                chooseButtonStageImage.sprite = clearbuttonSprite2;
            }
        }

        // The press point is kept in screen pixels so that StageUpCheck can measure how far the
        // pointer moves.
        downPositin = Input.mousePosition;
    }

    public void StageUpCheck()
    {
        float distance = 30f;

        if (buttonDownFlg == true)
        {
            Vector3 temp = Input.mousePosition;
            // Moving more than 30 pixels while held treats the press as a scroll: the flag clears
            // and the normal sprite returns.
            if (Vector3.Distance(downPositin, temp) > distance)
            {
                buttonDownFlg = false;

                if (chooseButtonStageImage != null)
                {
                    chooseButtonStageImage.sprite = buttonSprite1;

                    if (SaveData.ClearLoad(chooseButtonStageNumber) == 1)
                    {
                        chooseButtonStageImage.sprite = clearbuttonSprite1;
                    }
                }
            }
        }

        // Every left-button release restores the normal sprite, whether or not a stage loads.
        if (Input.GetMouseButtonUp(0))
        {
            upPositin = Input.mousePosition;

            
            if (chooseButtonStageImage != null)
            {
                chooseButtonStageImage.sprite = buttonSprite1;

                if (SaveData.ClearLoad(chooseButtonStageNumber) == 1)
                {
                    chooseButtonStageImage.sprite = clearbuttonSprite1;
                }
            }

            // A stage loads only when a press is still pending, a press point was recorded and the
            // release is within 30 pixels of it; otherwise all press state resets. A press
            // recorded exactly at screen position (0,0) counts as unrecorded.
            if (buttonDownFlg == false || downPositin == Vector3.zero || Vector3.Distance(downPositin, upPositin) > distance)
            {
                downPositin = Vector3.zero;
                upPositin = Vector3.zero;
                buttonDownFlg = false;

                return;
            }


            buttonDownFlg = false;
            SoundManager.PlaySe(se_Push);

            // The chosen stage's global index reaches the Game scene through SaveData, so it is
            // set before the load.
            SaveData.DifficultLevel = chooseButtonStageNumber;
            SceneManager.LoadScene("Game");
        }
    }

}

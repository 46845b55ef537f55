/*
 * Fills one stage button with its theme, size label and a small pixel icon of the stage grid. For
 * a cleared stage, SetInfo flattens the grid from the stage data to text; otherwise it loads the
 * saved progress string. Both texts are parsed the same way: rows split on underscores, cells on
 * commas, row order reversed. CreateSprite then draws one pixel per cell into the icon. A press is
 * forwarded to the owning StagePageCreate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageItem : MonoBehaviour
{
    [SerializeField] private Text stageText = null;
    [SerializeField] private Text sizetext  = null;
    [SerializeField] private Image image    = null;
    [SerializeField] private Sprite clearSprite = null;
    [SerializeField] private Image textBgimage = null;
    [SerializeField] private Color textBgcolor = new Color(1f, 1f, 1f);

    [SerializeField] private Image icon = null;
    [SerializeField] private RectTransform iconRect = null;

    /// <summary>
    /// Index into StageData.Instance.list, also used as the key for save lookups and passed to the
    /// page on press.
    /// </summary>
    private int stageNumber = 0;

    private StagePageCreate _stagePageCreate = null;

    public void SetInfo(string theme, int sizeID, int num, StagePageCreate stagePageCreate)
    {
        _stagePageCreate = stagePageCreate;

        stageText.text = theme;
        sizetext.text = StageData.stringSIzeData[sizeID];
        stageNumber = num;

        string temp = string.Empty;

        // A cleared stage shows the grid stored in the stage data; any other stage shows its saved
        // string, if one exists.
        if (SaveData.ClearLoad(stageNumber) == 1)
        {
            image.sprite = clearSprite;
            textBgimage.color = textBgcolor;
            
            int[,] stageData = StageData.Instance.list[stageNumber].stageData;
            int yMax = stageData.GetLength(0);
            int xMax = stageData.GetLength(1);

            temp = string.Empty;

            // Rows are joined with underscores and cells with commas, so {{1,0},{0,1}} becomes
            // "1,0_0,1", the same text form the saved branch parses.
            for (int y = 0; y < yMax; y++)
            {
                for (int x = 0; x < xMax - 1; x++)
                {
                    temp += stageData[y, x] + ",";
                }
                temp += stageData[y, xMax - 1];

                if (y < yMax - 1)
                {
                    temp += "_";
                }

            }

            if (temp != string.Empty)
            {
                var StageDataText = temp.Split('_');
                // The column count is taken from the first row.
                int xLength = StageDataText[0].Split(',').Length;
                int yLength = StageDataText.Length;


                // Unity textures count y upward from the bottom, so rows are swapped end for end
                // to put the first stored row on top; with 5 rows, floor(2.5) = 2 swaps exchange 0
                // with 4 and 1 with 3.
                for (int i = 0; i < Mathf.FloorToInt((yLength) * 0.5f); i++)
                {
                    string _char = StageDataText[i];
                    StageDataText[i] = StageDataText[yLength - 1 - i];
                    StageDataText[yLength - 1 - i] = _char;
                }


                int[,] dValue = new int[yLength, xLength];
                for (int y = 0; y < yLength; y++)
                {
                    string[] dText = StageDataText[y].Split(',');

                    for (int x = 0; x < dText.Length; x++)
                    {
                        // int.Parse throws on any cell that is not a whole number.
                        dValue[y, x] = int.Parse(dText[x]);
                    }
                }
                CreateSprite(dValue);
            }


        }
        else
        {
            // When the saved string is empty, no icon is built and the icon keeps its current
            // sprite.
            temp = SaveData.StageLoad(stageNumber);

            if (temp != string.Empty)
            {
                var StageDataText = temp.Split('_');
                int xLength = StageDataText[0].Split(',').Length;
                int yLength = StageDataText.Length;

                for (int i = 0; i < Mathf.FloorToInt((yLength) * 0.5f); i++)
                {
                    string _char = StageDataText[i];
                    StageDataText[i] = StageDataText[yLength - 1 - i];
                    StageDataText[yLength - 1 - i] = _char;
                }


                int[,] dValue = new int[yLength, xLength];
                for (int y = 0; y < yLength; y++)
                {
                    string[] dText = StageDataText[y].Split(',');

                    for (int x = 0; x < dText.Length; x++)
                    {
                        dValue[y, x] = int.Parse(dText[x]);
                    }
                }
                CreateSprite(dValue);
            }
        }


    }

    /// <summary>
    /// ボタンが押されたとき
    /// </summary>
    public void PointerDown()
    {
        // Passes the stage index and button image so the page can swap the pressed sprite and
        // later load that stage.
        _stagePageCreate.StageDown(stageNumber, image);
    }

    /// <summary>
    /// セーブデータからStageのスプライトをつくる
    /// </summary>
    /// <param name="stageData"></param>
    private void CreateSprite(int[,] stageData)
    {
        // The texture holds one pixel per cell, with columns as width and rows as height.
        int yMax = stageData.GetLength(0);
        int xMax = stageData.GetLength(1);
        int w = xMax;
        int h = yMax;

        Texture2D blockTexture = new Texture2D(w, h, TextureFormat.ARGB32, false);
        Rect rect = new Rect();
        rect.Set(
            0,
            0,
            Screen.width,
            Screen.height
            );

        DrawTexture2D texture = new DrawTexture2D();
        // Point filtering keeps each cell a sharp square when the small texture is stretched to
        // the 90x90 icon.
        blockTexture.filterMode = FilterMode.Point;
        texture.Begin(blockTexture);
        texture.Clear(new Color(0f, 0f, 0f));
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Cells equal to 1 are drawn black; any other value is drawn white.
                if (stageData[y, x] == 1)
                {
                    texture.SetPixel(x, y, new Color(0f, 0f, 0f));
                }
                else
                {
                    texture.SetPixel(x, y, new Color(1f, 1f, 1f));
                }
            }
        }

        texture.End();

        // The sprite covers the whole texture and pivots on its center.
        Sprite sprite = Sprite.Create(blockTexture, new Rect(0, 0, blockTexture.width, blockTexture.height), new Vector2(0.5f, 0.5f));

        icon.sprite = sprite;
        icon.type = Image.Type.Simple;
        iconRect.sizeDelta = new Vector2(90,90);
    }
}

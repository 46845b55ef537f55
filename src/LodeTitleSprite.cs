/*
 * Builds a grid of Mass clones from SaveData.NewStage filling the parent rect, then moves the
 * parent around a closed loop of Positions, spending moveTime seconds on each segment. The saved
 * string holds rows split by '_' and values split by ','. The row count gives y and the first
 * row's value count gives x. Each cell is the parent size divided by the column and row counts,
 * and the grid is centred on the parent.
 */
using UnityEngine;
using JALNEDOR;

public class LodeTitleSprite : MonoBehaviour
{
    [SerializeField] RectTransform parent = null;
    [SerializeField] Mass mass = null;
    [SerializeField] RectTransform massRect = null;

    void Start()
    {
        string str = SaveData.NewStage;
        // An empty string builds no grid; Update still moves the parent.
        if (str != string.Empty)
        {
            string[] temp1 = str.Split('_');
            // Example: "1,2,3_4,5,6" gives 2 rows of 3. Every row needs at least x parseable
            // values; extra ones are ignored.
            int x = temp1[0].Split(',').Length;
            int y = temp1.Length;
            int[,] value = new int[y, x];

            for (int i = 0; i < y; i++)
            {
                string[] temp2 = temp1[i].Split(',');
                for (int j = 0; j < x; j++)
                {
                    value[i, j] = int.Parse(temp2[j]);
                }
            }

            Vector2 parentVec = parent.sizeDelta;
            // Example: a 600x400 parent with a 3x2 grid gives 200x200 cells.
            Vector2 spriteVecOne = new Vector2(parentVec.x / x, parentVec.y / y);
            massRect.sizeDelta = spriteVecOne;

            // Centre of cell (0,0) is -(x/2)w + w/2 and (y/2)h - h/2. For 3 columns of 200 this is
            // -200, so columns sit at -200, 0 and 200; rows go downward via -yIndex.
            var centeringIndex = new Vector3(x * 0.5f * -spriteVecOne.x - -spriteVecOne.x * 0.5f, y * 0.5f * spriteVecOne.y - spriteVecOne.y * 0.5f, 0);

            for (var yIndex = 0; yIndex < y; yIndex++)
            {
                for (var xIndex = 0; xIndex < x; xIndex++)
                {
                    var clone = Instantiate(mass);
                    clone.transform.SetParent(parent);
                    clone.SetInfo(null, xIndex, yIndex);
                    clone.transform.localPosition = centeringIndex + new Vector3(spriteVecOne.x * xIndex, spriteVecOne.y * -yIndex, 0);
                    // Copies the template's scale after SetParent, which keeps world scale and so
                    // may change localScale.
                    clone.transform.localScale = mass.transform.localScale;
                    clone.transform.gameObject.SetActive(true);
                    clone.SetImage(value[yIndex, xIndex]);
                }
            }
        }
    }
    [SerializeField] Vector3[] Positions;
    int nowPos = 0;
    private float nowTime;
    private float moveTime = 5;
    /// <summary>
    /// Positions must hold at least one point. Progress is nowTime/moveTime between the current and
    /// next point, e.g. 2.5 s of 5 is halfway.
    /// </summary>
    private void Update()
    {
        Vector3 nowPos1 = Positions[nowPos];
        Vector3 nextPos = Vector3.zero;

        if (nowPos + 1 > Positions.Length - 1)
        {
            nextPos = Positions[0];
        }
        else
        {
            nextPos = Positions[nowPos + 1];
        }

        nowTime += Time.deltaTime;
        // At the end of a segment, time is clamped so this frame lands on nextPos. The index
        // advances, and nowTime resets at the bottom of the method.
        if (nowTime >= moveTime)
        {
            nowTime = moveTime;

            nowPos++;
            // After the last position's segment, which runs back to the first, it starts over.
            if (nowPos > Positions.Length - 1)
            {
                nowPos = 0;
            }
        }

        float nowDiv = nowTime / moveTime;

        Vector3 nowLength = nextPos - nowPos1;

        parent.localPosition = nowPos1 + nowLength * nowDiv;

        // Exact comparison; it only holds when nowTime was clamped to moveTime above.
        if (nowDiv == 1)
        {
            parent.localPosition = nextPos;
        }

        if (nowTime >= moveTime)
        {
            nowTime = 0;            
        }
    }
}

/*
 * Builds one line of number labels from an int array and tracks which labels are highlighted.
 * SetInfo reverses the array and picks a square label size that fits max labels in the line. It
 * then instantiates a copy of the template Text for each number and records each label and its
 * starting color in two parallel lists. SetColor recolors single labels and changes the background
 * once all are recolored. ResetColor restores the saved colors and background, and SetErrer
 * toggles the error object that SetInfo sized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumberText : MonoBehaviour
{
    /// <summary>
    /// ベース
    /// </summary>
    [SerializeField]
    RectTransform myRect;
    /// <summary>
    /// x方向かどうか
    /// </summary>
    [SerializeField]
    bool xText;
    [SerializeField]
    Text text;
    [SerializeField]
    RectTransform textRect;
    [SerializeField]
    Color[] color;
    [SerializeField]
    RectTransform imageRect;
    [SerializeField]
    Image backImage;
    [SerializeField]
    Color[] imagecolor;
    [SerializeField]
    RectTransform errerObj;

    List<Text> numTextlist = new List<Text>();
    List<Color> numColortlist = new List<Color>();

    public void SetInfo(int[] num, int max, float scale)
    {
        // Reverses the caller's array in place before use; for [1, 2, 3] the loop runs once (floor
        // of 1.5) and swaps the ends, giving [3, 2, 1].
        for (int i = 0; i < Mathf.FloorToInt(num.Length * 0.5f); i++)
        {
            int tmp = num[i];
            num[i] = num[num.Length - 1 - i];
            num[num.Length - 1 - i] = tmp;
        }

        // With xText the labels stack upward from the bottom edge at the horizontal center;
        // otherwise they run leftward from the right edge along the bottom, and slot a shifts each
        // label by one cell size.
        if (xText)
        {
            int a = 0;

            imageRect.sizeDelta = new Vector2(myRect.sizeDelta.x * 0.9f, imageRect.sizeDelta.y);
            // The label side is the smaller of the text area length split into max slots and the
            // image width: 300 / 5 = 60 against a width of 45 gives 45 by 45.
            if (textRect.sizeDelta.y / max < imageRect.sizeDelta.x)
            {
                textRect.sizeDelta = new Vector2(textRect.sizeDelta.y / max, textRect.sizeDelta.y / max);
            }
            else
            {
                textRect.sizeDelta = new Vector2(imageRect.sizeDelta.x, imageRect.sizeDelta.x);
            }

            // An empty array still shows a single "0" label in slot 0, and that label keeps the
            // template's color.
            if (num.Length == 0)
            {
                Text t = Instantiate(text);
                t.transform.SetParent(transform);
                t.transform.localPosition = new Vector3(
                    myRect.sizeDelta.x * 0.5f,
                    textRect.sizeDelta.y * a - myRect.sizeDelta.y * 0.5f + textRect.sizeDelta.y * 0.5f,
                    0);
                t.transform.localScale = Vector3.one;
                t.transform.gameObject.SetActive(true);
                t.text = "0";
                // The starting color is saved at the same index as its label so ResetColor can
                // restore it.
                Color tmpColor = Color.black;
                tmpColor = t.color;
                numColortlist.Add(tmpColor);
                numTextlist.Add(t);
            }

            for (int i = 0; i < num.Length; i++)
            {
                Text t = Instantiate(text);
                t.transform.SetParent(transform);
                t.transform.localPosition = new Vector3(
                    myRect.sizeDelta.x * 0.5f,
                    textRect.sizeDelta.y * a - myRect.sizeDelta.y * 0.5f + textRect.sizeDelta.y * 0.5f,
                    0);
                t.transform.localScale = Vector3.one;
                t.transform.gameObject.SetActive(true);
                t.text = num[i].ToString();
                // Values of 10 or more use color[1], and smaller values use color[0].
                if (num[i] >= 10)
                {
                    t.color = color[1];
                }
                else
                {
                    t.color = color[0];
                }
                Color tmpColor = Color.black;
                tmpColor = t.color;
                numColortlist.Add(tmpColor);
                numTextlist.Add(t);
                a++;
            }
        }

        else
        {
            int a = 0;

            imageRect.sizeDelta = new Vector2(imageRect.sizeDelta.x, myRect.sizeDelta.y * 0.9f);
            if (textRect.sizeDelta.x / max < imageRect.sizeDelta.y)
            {
                textRect.sizeDelta = new Vector2(textRect.sizeDelta.x / max, textRect.sizeDelta.x / max);
            }
            else
            {
                textRect.sizeDelta = new Vector2(imageRect.sizeDelta.y, imageRect.sizeDelta.y);
            }

            if (num.Length == 0)
            {
                Text t = Instantiate(text);
                t.transform.SetParent(transform);
                t.transform.localPosition = new Vector3(-textRect.sizeDelta.x * a + myRect.sizeDelta.x * 0.5f - textRect.sizeDelta.x * 0.5f, myRect.sizeDelta.y * -0.5f, 0);
                t.transform.localScale = Vector3.one;
                t.transform.gameObject.SetActive(true);
                t.text = "0";
                Color tmpColor = Color.black;
                tmpColor = t.color;
                numColortlist.Add(tmpColor);
                numTextlist.Add(t);
            }

            for (int i = 0; i < num.Length; i++)
            {
                Text t = Instantiate(text);
                t.transform.SetParent(transform);
                t.transform.localPosition = new Vector3(-textRect.sizeDelta.x * a + myRect.sizeDelta.x * 0.5f - textRect.sizeDelta.x * 0.5f, myRect.sizeDelta.y * -0.5f, 0);
                t.transform.localScale = Vector3.one;
                t.transform.gameObject.SetActive(true);
                t.text = num[i].ToString();
                if (num[i] >= 10)
                {
                    t.color = color[1];
                }
                else
                {
                    t.color = color[0];
                }
                Color tmpColor = Color.black;
                tmpColor = t.color;
                numColortlist.Add(tmpColor);
                numTextlist.Add(t);
                a++;
            }
        }

        // The error object's scale is 3 / scale, and its size is divided by that factor. At scale
        // 1.5 the factor is 2, so it renders at the image rectangle's size.
        errerObj.localScale = Vector3.one * (1 / scale) * 3;
        errerObj.sizeDelta = imageRect.sizeDelta / errerObj.localScale.x;
    }

    public void SetColor(int i)
    {
        // Index i follows the reversed order in which the labels were created.
        numTextlist[i].color = color[2];

        bool tw = true;
        foreach (Text t in numTextlist)
        {
            if (t.color != color[2]) tw = false;
        }

        // The background turns to imagecolor[1] only once every label equals color[2]; only
        // ResetColor sets it back.
        if (tw) backImage.color = imagecolor[1];
    }

    public void ResetColor()
    {
        for (int i = 0; i < numTextlist.Count; i++)
        {
            numTextlist[i].color = numColortlist[i];
        }
        backImage.color = imagecolor[0];
    }

    public void SetErrer(bool active)
    {
        errerObj.gameObject.SetActive(active);
    }

}

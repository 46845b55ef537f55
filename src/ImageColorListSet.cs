/*
 * Lets a designer record an image's color from the inspector. Ticking the set box appends the
 * image's current color, truncated to two decimals with alpha forced to 1, to a list that other
 * code reads through ColorList, then clears the box.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class ImageColorListSet : MonoBehaviour
{
    [SerializeField] private Image image = null;
    [SerializeField] private bool set = false;
    [SerializeField] private List<Color> colorList = new List<Color>();
    public List<Color> ColorList
    {
        get
        {
            return colorList;
        }
    }

    /// <summary>
    /// インスペクタで初期化するため
    /// 初期化用の関数を作成
    /// </summary>
    private void Initialize()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    /// <summary>
    /// インスペクタ上での処理
    /// </summary>
    private void OnValidate()
    {
        Initialize();

        if(set == true)
        {
            // Clearing the flag before adding makes each tick append exactly one color.
            set = !set;
            ColorSet();
        }
    }

    // Use this for initialization
    void Start()
    {
        Initialize();   
    }

    private void ColorSet()
    {
        if(image == null)
        {
            return;
        }

        colorList.Add(new Color(
            ToRoundDown(image.color.r, 2),
            ToRoundDown(image.color.g, 2),
            ToRoundDown(image.color.b, 2),
            ToRoundDown(1.0f, 2)));
    }

    /// <summary>
    /// 小数点から指定した桁で切り捨て
    /// </summary>
    /// <param name="fValue">切り捨てを行う数値</param>
    /// <param name="iDigits">残したい小数点以下の桁数</param>
    /// <returns></returns>
    public static float ToRoundDown(float fValue, int iDigits )
    {
        // Truncates toward zero: 0.678 with 2 digits becomes 67.8, floored to 67, giving 0.67;
        // -0.678 is ceiled to -0.67 instead.
        float fCoef = Mathf.Pow( 10.0f, (float)iDigits );
     
        return fValue > 0.0f
            ? Mathf.Floor( fValue * fCoef ) / fCoef
            : Mathf.Ceil( fValue * fCoef ) / fCoef;
    }
}

/*
 * Fills one genre button on stage select with the localized genre name, its icon, a cleared/total
 * stage count, and a sprite and colour that set genre 0 apart from the others. GenrePointer
 * forwards presses to PointerDown, which hands the genre number and this button's image to
 * StageSelectManager. SetInfo must run before any press, since it stores both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JALNEDOR;

public class GenreItem : MonoBehaviour
{
    [SerializeField] Text genreText;
    [SerializeField] Text numtext;
    [SerializeField] Image image;
    [SerializeField] Sprite[] sprite;
    [SerializeField] Image textBgimage;
    [SerializeField] Color[] textBgcolor;

    [SerializeField] Image genreIconImage;
    [SerializeField] Sprite[] genreSprite;

    int genreNum;
    StageSelectManager _stageSelectManager;
    public void SetInfo(int id, StageSelectManager stageSelectManager)
    {
        genreNum = id;
        _stageSelectManager = stageSelectManager;

        // Any language other than English falls back to the Japanese genre names.
        switch (Language.NowLanguage)
        {
            case Language.LANGUAGE.Japanese:
                genreText.text = StageData.stringGenreData[id];
                break;
            case Language.LANGUAGE.English:
                genreText.text = StageData.stringGenreDataEn[id];
                break;
            default:
                genreText.text = StageData.stringGenreData[id];
                break;
        }

        genreIconImage.sprite = genreSprite[id];
        int val = 0;
        List<StageDataClass> stageDataClasses = new List<StageDataClass>();
        stageDataClasses = StageData.Instance.GetGenreList(genreNum);
        for (int i = 0; i < stageDataClasses.Count; i++)
        {
            // Only a ClearLoad value of exactly 1 counts as cleared. Example: 3 cleared out of 5
            // stages shows "3/5".
            if (SaveData.ClearLoad(stageDataClasses[i].level)==1)
            {
                val++;
            }
        }
        // The denominator comes from GetGenreCount rather than from the length of the list that
        // was just counted.
        numtext.text = val.ToString() + "/" + StageData.Instance.GetGenreCount(id).ToString();
        // Genre 0 takes element 0 of sprite and textBgcolor; every other id takes element 1, so
        // both arrays need at least two entries.
        if (id==0)
        {
            image.sprite = sprite[0];
        }
        else
        {
            image.sprite = sprite[1];
        }

        if (id == 0)
        {
            textBgimage.color = textBgcolor[0];
        }
        else
        {
            textBgimage.color = textBgcolor[1];
        }

    }
    public void PointerDown()
    {
        _stageSelectManager.GenreDown(genreNum, image);
    }
}

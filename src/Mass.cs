/*
 * Stands for one grid cell: SetInfo must run first to store the cell's coordinates and controller,
 * after which pointer down and enter pass those coordinates to the controller and pointer up
 * reports a release.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mass : MonoBehaviour
{
    private GameController _gameController;

    int x;
    int y;

    [SerializeField]
    Image myImage;
    [SerializeField]
    Image[] icon;
    [SerializeField]
    RectTransform myRect;
    [SerializeField]
    RectTransform[] iconRect;
    [SerializeField]
    GameObject tapController;
    int nowNum;

    public void SetInfo(GameController gameController, int x, int y)
    {
        _gameController = gameController;
        this.x = x;
        this.y = y;

        foreach (RectTransform r in iconRect)
        {
            // Each icon is sized to 90% of the cell, so a 100 by 100 cell gets 90 by 90 icons.
            r.sizeDelta = myRect.sizeDelta * 0.9f;
        }

    }

    public void SetImage(int num)
    {
        foreach (Image img in icon) img.gameObject.SetActive(false);

        // Only the icon at num is left active, and num must be a valid index into icon.
        icon[num].gameObject.SetActive(true);

        nowNum = num;
    }

    public void DeleteBaseImage()
    {
        myImage.sprite = null;
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
    }

    public void SetController(bool active)
    {
        tapController.SetActive(active);
    }

    public void SetErrer(bool active)
    {
        // Icon 4 is toggled on its own here, so a later SetImage call hides it again unless num is
        // 4.
        icon[4].gameObject.SetActive(active);
    }

    public void PointerDown()
    {
        _gameController.ButtonDown(x, y);
    }

    public void PointerUp()
    {
        _gameController.ButtonUp();
    }

    public void PointerEnter()
    {
        _gameController.ButtonEnter(x, y);
    }



}

/*
 * Tracks a horizontal scroll of record pages and lights the page button that matches the content
 * position. Awake resets the static ViewCount to {1, 0, 0}. Update only re-evaluates while no
 * mouse button or touch is held, so buttons do not flicker during a drag. Reset and SnapScrollRect
 * are button handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordScrollManager : MonoBehaviour
{
    //持っているオブジェクト
    [SerializeField]
    List<GameObject> recordList;

    //使用オブジェクト
    [SerializeField]
    List<GameObject> recordUseList;

    [SerializeField]
    List<GameObject> recordButtonList;

    [SerializeField]
    RectTransform content;

    [SerializeField]
    SnapScrollRect snapScrollRect;

    public static int[] ViewCount = new int[3];

    bool tapFlg;
    void Awake()
    {
        ViewCount = new int[3];
        ViewCount[0] = 1;
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            tapFlg = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            tapFlg = false;
        }

        // recordButtonList needs at least three entries. For example, x = -1000 is neither above
        // -400 nor below -1600, so only button 1 is lit; x = -1700 lights button 2.
        if (tapFlg == false)
        {
            if (content.anchoredPosition.x > -400)
            {
                recordButtonList[0].gameObject.SetActive(true);
                recordButtonList[1].gameObject.SetActive(false);
                recordButtonList[2].gameObject.SetActive(false);
            }

            else if (content.anchoredPosition.x < -1600)
            {
                recordButtonList[0].gameObject.SetActive(false);
                recordButtonList[1].gameObject.SetActive(false);
                recordButtonList[2].gameObject.SetActive(true);
            }

            else
            {
                recordButtonList[0].gameObject.SetActive(false);
                recordButtonList[1].gameObject.SetActive(true);
                recordButtonList[2].gameObject.SetActive(false);
            }

        }

    }

    //リセットボタン
    public void Reset()
    {
        // Turning each used record off and on again re-runs the OnDisable and OnEnable of its
        // components.
        for (int i = 0; i < recordUseList.Count; i++)
        {
            recordUseList[i].gameObject.SetActive(false);
            recordUseList[i].gameObject.SetActive(true);
        }

        
    }



    public void SnapScrollRect(int num)
    {
        snapScrollRect.ScrollTo(num, 0);
    }

    public void ViewSend()
    {

    }

    

}

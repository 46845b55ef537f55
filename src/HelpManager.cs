/*
 * Runs the help pages, where the player chooses touch or controller play, and reports that choice
 * to the server. OnEnable builds the page list: on the first open (HelpOpen 0) it appends an extra
 * page and swaps the first-time objects; later opens remove that page. It then resets to page 0
 * and restarts the timer. ChangePage and Skip move the index, and PageUpdate shows only the
 * current page. Send reports the mode, the skip page and the whole seconds counted by Update.
 */
using JALNEDOR;
using JALNEDOR.Tutorial;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ヘルプ画面内のチュートリアルセリフ画面
/// </summary>
public class HelpManager : MonoBehaviour
{
    #region private field
    int nowPage = 0;    //今のページ
    [SerializeField] Text pageText; //ページ数テキスト
    [SerializeField] List<GameObject> pagebj;   //ページ
    /// <summary>
    /// Extra page that joins pagebj only on the first open; later opens take it out and hide it.
    /// </summary>
    [SerializeField] GameObject pagebj6;
    [SerializeField] GameObject[] firstOnObj;
    [SerializeField] GameObject[] firstOffObj;
    [SerializeField] Toggle touchToggle;    //タッチチェックボックス
    [SerializeField] Toggle controllerToggle;   //コントローラーチェックボックス
    /// <summary>
    /// Page index at the moment Skip was pressed; 0 until Skip is used.
    /// </summary>
    private int skipPoint;  //スキップしたページ数
    /// <summary>
    /// Seconds accumulated with Time.deltaTime since the screen was last enabled.
    /// </summary>
    private float timer;    //滞在時間
    #endregion

    #region public method
    private void OnEnable()
    {
        if (SaveData.HelpOpen == 0)
        {
            //初回オープンだったら6ページ目を表示する
            pagebj.Add(pagebj6);
            foreach (var item in firstOnObj)
            {
                item.SetActive(true);
            }
            foreach (var item in firstOffObj)
            {
                item.SetActive(false);
            }
            // Saving 1 sends every later enable into the else branch.
            SaveData.HelpOpen = 1;
        }
        else
        {
            //初回オープン以降は6ページ目を出さない
            int index = pagebj.IndexOf(pagebj6);
            // The IndexOf check avoids removing when the page is not in the list, for example when
            // it was never added.
            if (index != -1)
            {
                pagebj.Remove(pagebj6);
            }
            pagebj6.SetActive(false);
            foreach (var item in firstOnObj)
            {
                item.SetActive(false);
            }
            foreach (var item in firstOffObj)
            {
                item.SetActive(true);
            }
        }

        nowPage = 0;
        PageUpdate();
        // Only the toggle matching the saved mode is set: 0 turns on touch, any other value turns
        // on controller.
        if (SaveData.ControllerMode == 0)
        {
            touchToggle.isOn = true;
        }
        else
        {
            controllerToggle.isOn = true;
        }

        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
    }

    /// <summary>
    /// ページを繰る
    /// </summary>
    /// <param name="plus"></param>
    public void ChangePage(int plus)
    {
        // Clamped to the valid range for any step. Example: 5 pages, nowPage 4, plus 1 gives 5,
        // which is clamped to 4.
        nowPage += plus;
        if (nowPage > pagebj.Count - 1)
        {
            nowPage = pagebj.Count - 1;
        }
        if (nowPage < 0)
        {
            nowPage = 0;
        }
        PageUpdate();
    }
    /// <summary>
    /// スキップボタンで最後のページに飛ぶ
    /// </summary>
    public void Skip()
    {
        // Records where the user was before jumping to the last page.
        skipPoint = nowPage;
        nowPage = pagebj.Count - 1;
        PageUpdate();
    }
    /// <summary>
    /// ページを最新にする
    /// </summary>
    private void PageUpdate()
    {
        // Page text is 1-based, e.g. index 0 of 6 pages shows "1/6". pagebj must hold at least one
        // page for the indexing below.
        pageText.text = string.Empty + (nowPage + 1) + "/" + pagebj.Count;

        for (int i = 0; i < pagebj.Count; i++)
        {
            pagebj[i].SetActive(false);
        }
        pagebj[nowPage].SetActive(true);
    }
    /// <summary>
    /// タッチ操作で遊ぶ
    /// </summary>
    public void SelectTouch()
    {
        SaveData.ControllerMode = 0;
    }
    /// <summary>
    /// コントローラー操作で遊ぶ
    /// </summary>
    public void SelectController()
    {
        SaveData.ControllerMode = 1;
    }
    /// <summary>
    /// サーバーにデータを送信
    /// </summary>
    public void Send()
    {
        // Sends only when GameController.DataNotSend is false; the timer is truncated to whole
        // seconds.
        if (!GameController.DataNotSend)
        {
            TutorialManager.Send(
                MainManager.User.GenerateId,
                SaveData.ControllerMode,
                skipPoint,
                (int)timer,
                null,
                null);
        }
    }
    #endregion
}

/*
 * Adds a click event to a scroll rect. A drag that ends within 20 pixels of where it began is
 * reported through onClicked, so a short drag on a scrolling list still counts as a click. Start
 * creates the event if none was assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectEx : ScrollRect {

    public class ScrollRectExEvent : UnityEvent<PointerEventData> { }

    // ドラッグ中と見なさない距離
    private const float MAX_DISTANCE = 20f;
    // クリックイベント
    public ScrollRectExEvent onClicked;
    // 座標
    private Vector2 startPos;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (onClicked == null)
        {
            onClicked = new ScrollRectExEvent();
        }
    }

    /// <summary>
    /// ドラッグ開始時
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        startPos = eventData.position;      //始点情報取得
        base.OnBeginDrag(eventData);
    }

    /// <summary>
    /// ドラッグ終了時
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // Both points are screen positions from the pointer data, so the threshold is measured in
        // pixels.
        float distance = Vector2.Distance(startPos, eventData.position);//始点と終点の距離
        //一定距離以内ならクリック扱い
        if (distance < MAX_DISTANCE)
        {
            onClicked.Invoke(eventData);//カスタムクリックイベント発火
        }

    }

}

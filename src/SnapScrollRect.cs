/*
 * Scrolls the content horizontally to a page position over a set time. ScrollTo saves the start
 * and target x and resets the timer. Update then adds each frame's time, and Move interpolates
 * linearly until the content arrives.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ページ単位で止まるスクロール。ページ幅は自分の幅で、ページnはcontentのxが -n*幅 の位置。
/// </summary>
public class SnapScrollRect : ScrollRect
{
    private bool moving = false;
    private float fromX;
    private float toX;
    private float moveTime;
    private float timer;

    /// <summary>
    /// 指定ページへtime秒かけて移動する（0以下ならすぐ）
    /// </summary>
    public void ScrollTo(int page, float time)
    {
        fromX = content.anchoredPosition.x;
        // Page 2 on a rect 300 wide gives a target x of -600.
        toX = -page * ((RectTransform)transform).sizeDelta.x;
        moveTime = time;
        timer = 0;
        moving = true;
        // Moving at once makes a time of zero or less land in this same frame.
        Move();
    }

    private void Update()
    {
        if (moving)
        {
            timer += Time.deltaTime;
            Move();
        }
    }

    private void Move()
    {
        // With a time of 0.5, after 0.2 s t is 0.4, which puts the content 40% of the way to the
        // target.
        float t = moveTime <= 0 ? 1f : timer / moveTime;
        if (t > 1f)
        {
            t = 1f;
        }
        content.anchoredPosition = new Vector2(fromX + (toX - fromX) * t, content.anchoredPosition.y);
        if (t >= 1f)
        {
            moving = false;
        }
    }
}

/*
 * Sample buttons that schedule a notification, cancel the newest one, or cancel all Android
 * notifications, using an in-memory counter as the id.
 */
using JALNEDOR;

using UnityEngine;

public class LocalNotificationSample : MonoBehaviour
{
    private int index;

    public void Set()
    {
        int id = ++this.index;
        LocalNotification.SetNotificationAndroid(id, "title : " + id, "text : " + id, "sub Text : " + id, "info : " + id, 5, true);
    }

    public void RemoveLast()
    {
        if (this.index > 0)
        {
            // The postfix decrement cancels the current id first; for example, index 3 cancels id
            // 3 and leaves the index at 2.
            LocalNotification.CancelLocalNotification(this.index--);
        }
    }

    public void RemoveAll()
    {
        LocalNotification.CancelAllLocalNotifications();
    }
}

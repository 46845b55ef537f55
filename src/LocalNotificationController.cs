/*
 * Schedules one Android local notification when the app is paused or quits, and cancels all
 * pending ones on start and resume, so the reminder is set only while the app is away.
 */
using UnityEngine;

using JALNEDOR;

public class LocalNotificationController : MonoBehaviour
{


    public const string NotificationMessageReturnSave = "NotificationMessageReturnSave";

    public static string NotificationMessageReturn
    {
        // With nothing saved, a built-in Japanese message is used.
        get { return PlayerPrefs.GetString(NotificationMessageReturnSave, "四川省で遊びませんか？"); }
        set { PlayerPrefs.SetString(NotificationMessageReturnSave, value); }
    }

    public static string AppTitle = "四川省";



    void SetNotification()
    {
        int cellIndex = 0;
        // Scheduled only when NoticeReturnConfig is 1, using the saved NoticeReturnTime value and
        // the app title.
        if (SaveData.NoticeReturnConfig == 1)
        {
            int coolTimerSecond = SaveData.NoticeReturnTime;
            cellIndex++;
            LocalNotification.SetNotificationAndroid(1, AppTitle, NotificationMessageReturn, null, null, coolTimerSecond, true);
        }
    }

    void RemoveNotification()
    {

        LocalNotification.CancelAllLocalNotifications();
    }

    void Start()
    {

        RemoveNotification();
    }

    /// <summary>
    /// Pause true schedules; resume (false) cancels every pending notification.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SetNotification();
        }
        else
        {
            RemoveNotification();
        }
    }

    void OnApplicationQuit()
    {
        SetNotification();
    }

}

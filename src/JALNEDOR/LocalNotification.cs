/*
 * Schedules and cancels Android local notifications through a static Java class, and keeps every
 * scheduled id in PlayerPrefs. Setting a notification adds its id to the stored list and
 * cancelling one removes it. Cancelling all passes the whole list to Java and then deletes it, so
 * the stored list lets a later cancel-all reach notifications set in earlier sessions.
 */
namespace JALNEDOR
{
    using System.Collections.Generic;
    using System.Text;

    using UnityEngine;

    public class LocalNotification
    {
        private const string NotificationName = "NotificationName";

        private const string IdsKey = "JALNEDOR.LocalNotification.IdsKey";

        /// <summary>
        /// Stored as one comma-separated string; for example, ids 3 and 7 are saved as "3,7". Each
        /// get parses a fresh list, so changes persist only when the list is assigned back.
        /// </summary>
        private static List<int> Ids
        {
            get
            {
                string values = PlayerPrefs.GetString(IdsKey);
                if (string.IsNullOrEmpty(values))
                {
                    return new List<int>();
                }

                string[] array = values.Split(',');
                List<int> results = new List<int>();
                for (int i = 0, max = array.Length; i < max; i++)
                {
                    // int.Parse throws if the stored text holds anything other than integers.
                    results.Add(int.Parse(array[i]));
                }
                return results;
            }
            set
            {
                // A null or empty list removes the key instead of storing an empty string. Save
                // runs either way, so the change is written at once.
                if (value == null || value.Count == 0)
                {
                    PlayerPrefs.DeleteKey(IdsKey);
                }
                else
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append(value[0]);
                    for (int i = 1, max = value.Count; i < max; i++)
                    {
                        stringBuilder.Append(',').Append(value[i]);
                    }
                    PlayerPrefs.SetString(IdsKey, stringBuilder.ToString());
                }
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Duplicate ids are ignored, so scheduling the same id twice keeps a single entry.
        /// </summary>
        private static void AddIds(int id)
        {
            List<int> ids = Ids;
            for (int i = 0, max = ids.Count; i < max; i++)
            {
                if (ids[i] == id)
                {
                    return;
                }
            }
            ids.Add(id);
            Ids = ids;
        }

        /// <summary>
        /// Only the first match is removed, and nothing is written when the id is absent.
        /// </summary>
        private static void RemoveIds(int id)
        {
            List<int> ids = Ids;
            for (int i = 0, max = ids.Count; i < max; i++)
            {
                if (ids[i] == id)
                {
                    ids.RemoveAt(i);
                    Ids = ids;
                    return;
                }
            }
        }

        public static void RegisterForNotifications()
        {
        }

        public static void SetNotificationIOS(
            int id,
            string text,
            int delayTime,
            int badgeNumber = 0)
        {
        }

        public static void SetNotificationAndroid(
            int id,
            string title,
            string text,
            string subText,
            string info,
            int delayTime,
            bool timestamp)
        {
            // The using block releases the Java class reference after the static call.
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.obveza.notification.local.LocalNotification"))
            {
                javaClass.CallStatic("setNotification", id, title, text, subText, info, delayTime, timestamp);
            }
            // The id is recorded only after the Java call returns, so a call that throws records
            // nothing.
            AddIds(id);
        }

        public static void CancelLocalNotification(int id)
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.obveza.notification.local.LocalNotification"))
            {
                javaClass.CallStatic("cancelNotification", id);
                RemoveIds(id);
            }
        }

        public static void CancelAllLocalNotifications()
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.obveza.notification.local.LocalNotification"))
            {
                // All stored ids go to the Java side in one call as an int array, and then the
                // stored list is cleared.
                javaClass.CallStatic("cancelNotification", Ids.ToArray());
                Ids = null;
            }
        }

        public static void ClearBadge()
        {
        }
    }
}

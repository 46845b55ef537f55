// Stand-in for the Firebase Analytics SDK (Firebase.Analytics.FirebaseAnalytics): prints what it is given.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public const string EventLogin = "login";

        /// <summary>
        /// Passing false does not silence the other calls here, whereas Firebase stops collecting
        /// analytics data.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Console.WriteLine("[Firebase] SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[Firebase] SetUserProperty " + name + "=" + property);
        }

        public static void SetUserId(string userId)
        {
            Console.WriteLine("[Firebase] SetUserId " + userId);
        }

        public static void LogEvent(string name)
        {
            Console.WriteLine("[Firebase] LogEvent " + name);
        }
    }
}

using UnityEngine;

namespace JALNEDOR
{
    /// <summary>
    /// Base URLs per service, read from a Resources asset named "Url".
    /// </summary>
    public class Url : ScriptableObject
    {
        [SerializeField]
        Environment _feedBack,
                    _playStatus,
                    _playerData,
                    _tutorial,
                    _default,
                    _account,
                    _general,
                    _incentive,
                    _user,
                    _referrer,
                    _purchase,
                    _history,
                    _present
                    ;

        /// <summary>
        /// Each accessor uses the service's own URL unless it is null or empty, and otherwise falls
        /// back to _default. It then appends "/Service/" and add. For example, with no feedback URL
        /// and a default base B, FeedBack("Send") gives B + "/FeedBack/Send". A base ending in "/"
        /// yields a double slash.
        /// </summary>
        public static string FeedBack(string add)
        { return (string.IsNullOrEmpty(Instance._feedBack.Url) ? Instance._default.Url : Instance._feedBack.Url) + "/FeedBack/" + add; }
        public static string PlayStatus(string add)
        { return (string.IsNullOrEmpty(Instance._playStatus.Url) ? Instance._default.Url : Instance._playStatus.Url) + "/PlayStatus/" + add; }
        public static string PlayerData(string add)
        { return (string.IsNullOrEmpty(Instance._playerData.Url) ? Instance._default.Url : Instance._playerData.Url) + "/PlayerData/" + add; }
        public static string Tutorial(string add)
        { return (string.IsNullOrEmpty(Instance._tutorial.Url) ? Instance._default.Url : Instance._tutorial.Url) + "/Tutorial/" + add; }

        static Url _instance = null;
        /// <summary>
        /// The asset is loaded lazily and cached. If it is missing, Resources.Load returns null, a
        /// load is tried again on the next access, and every accessor throws
        /// NullReferenceException.
        /// </summary>
        public static Url Instance
        {
            get
            {
                if (_instance == null)
                {
                        _instance = Resources.Load<Url>("Url");
                }
                return _instance;
            }
        }
        public static string Account(string add)
        { return (string.IsNullOrEmpty(Instance._account.Url) ? Instance._default.Url : Instance._account.Url) + "/Account/" + add; }
        public static string General(string add)
        { return (string.IsNullOrEmpty(Instance._general.Url) ? Instance._default.Url : Instance._general.Url) + "/General/" + add; }
        public static string Incentive(string add)
        { return (string.IsNullOrEmpty(Instance._incentive.Url) ? Instance._default.Url : Instance._incentive.Url) + "/Incentive/" + add; }
        public static string User(string add)
        { return (string.IsNullOrEmpty(Instance._user.Url) ? Instance._default.Url : Instance._user.Url) + "/User/" + add; }
        public static string Referrer(string add)
        { return (string.IsNullOrEmpty(Instance._referrer.Url) ? Instance._default.Url : Instance._referrer.Url) + "/Referrer/" + add; }
        public static string Purchase(string add)
        { return (string.IsNullOrEmpty(Instance._purchase.Url) ? Instance._default.Url : Instance._purchase.Url) + "/Purchase/" + add; }
        public static string History(string add)
        { return (string.IsNullOrEmpty(Instance._history.Url) ? Instance._default.Url : Instance._history.Url) + "/History/" + add; }
        public static string Present(string add)
        { return (string.IsNullOrEmpty(Instance._present.Url) ? Instance._default.Url : Instance._present.Url) + "/Present/" + add; }


        [System.Serializable]
        public class Environment
        {
            public Platform
                _android,
                _ios;

            /// <summary>
            /// An iOS build reads _ios, any other build _android. _testMode selects _testing over
            /// _production.
            /// </summary>
            public string Url
            {
                get
                {
                    Platform p = null;
#if UNITY_IOS
                    p = _ios;
#else
                    p = _android;
#endif
                    return p._testMode ? p._testing : p._production;
                }
            }

            [System.Serializable]
            public class Platform
            {
                public bool _testMode;
                [TextArea]
                public string _production, _testing;
            }
        }
    }
}

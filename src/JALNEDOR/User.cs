/*
 * Registers and logs in a user against the server and keeps the server-issued id in PlayerPrefs.
 * Register stores the id from the reply before the caller's success callback runs. Login sends the
 * stored id as the generateId field, so it relies on an earlier Register on this device.
 */
namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using UnityEngine;

    /// <summary>
    /// ユーザー
    /// </summary>
    public class User
    {
        private const string GenerateIdKey = "GenerateId";

        /// <summary>
        /// サーバが発行したユーザーID(未登録なら空文字)
        /// PlayerPrefsに保存するので、新しいUserでも同じIDを返す
        /// </summary>
        public string GenerateId
        {
            get
            {
                return PlayerPrefs.GetString(GenerateIdKey);
            }
            private set
            {
                PlayerPrefs.SetString(GenerateIdKey, value);
                // Save writes the prefs to disk at once rather than waiting for the application to
                // quit.
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// register
        /// 新規ユーザー登録(発行されたIDを保存)
        /// </summary>
        public void Register(Action<UserJson> success, Action failure = null)
        {
            // A failed registration goes straight to failure and leaves the stored id unchanged.
            new JsonController<UserJson>(Url.User("Register"),
                (json) =>
                {
                    // The id is kept before success runs, so the callback already sees it.
                    GenerateId = json.user.generateId;
                    if (success != null)
                    {
                        success(json);
                    }
                },
                failure
            );
        }

        /// <summary>
        /// login
        /// 保存しているIDでログイン
        /// </summary>
        public void Login(Action<UserJson> success, Action failure = null)
        {
            // The reply goes to success as is; unlike Register, nothing from it is stored.
            new JsonController<UserJson>(Url.User("Login"), success, failure,
                 "generateId", GenerateId
            );
        }
    }
}

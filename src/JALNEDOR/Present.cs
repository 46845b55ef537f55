/*
 * Wraps three server calls for presents. Each one fires a JsonController POST with the user's
 * generateId and returns at once; results arrive only through the optional callbacks, which
 * default to null.
 */
namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using UnityEngine;

    /// <summary>
    /// プレゼント
    /// </summary>
    public class Present
    {
        /// <summary>
        /// getPresentList
        /// プレゼント一覧を取得
        /// </summary>
        public void LoadPresentList(string generateId, Action<PresentJson> success = null, Action failure = null)
        {
            // No reference to the controller is kept, since it runs on its own coroutine host.
            new JsonController<PresentJson>(Url.Present("LoadPresentList"), success, failure,
                 "generateId", generateId
            );
        }

        /// <summary>
        /// LoadPresentHistoryList
        /// プレゼント履歴一覧を取得
        /// </summary>
        public void LoadPresentHistoryList(string generateId, Action<PresentJson> success = null, Action failure = null)
        {
            new JsonController<PresentJson>(Url.Present("LoadPresentHistoryList"), success, failure,
                 "generateId", generateId
            );
        }

        /// <summary>
        /// getPresent
        /// プレゼントを受け取る
        /// </summary>
        public void GetPresent(string generateId, int presentId, Action<JsonBase> success = null, Action failure = null)
        {
            // A single id is routed through the array overload, so both overloads post the same
            // shape.
            GetPresent(generateId, new int[] { presentId }, success, failure);
        }

        /// <summary>
        /// getPresent
        /// プレゼントを受け取る
        /// </summary>
        public void GetPresent(string generateId, int[] presentId, Action<JsonBase> success = null, Action failure = null)
        {
            // The int array becomes one presentId field per element; for example, {5, 7} posts
            // presentId=5 and presentId=7.
            new JsonController<JsonBase>(Url.Present("GetPresent"), success, failure,
                 "generateId", generateId,
                 "presentId", presentId
            );
        }
    }
}

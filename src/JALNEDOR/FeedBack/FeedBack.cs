/*
 * Defines the integer response type and one call that builds a feedback request aimed at the URL
 * Url.FeedBack gives for "Send".
 */
using System;
using UnityEngine;

namespace JALNEDOR.FeedBack
{
    [Serializable]
    public class FeedBackJson : Json.JsonBase
    {
        public int result;

        public FeedBackJson(int result)
        {
            this.result = result;
        }
    }

    public static class FeedBackManager
    {
        public static Json.JsonController<FeedBackJson> Send
                (string generate_id
                
                
                , int type
                , string comment
                , string app_ver
                , Action<FeedBackJson> success = null
                , Action failure = null)
        {

            // After the URL and callbacks, fields follow as alternating key and value arguments;
            // the keys are the literal strings here.
            return new Json.JsonController<FeedBackJson>(Url.FeedBack("Send"), success, failure
                , "generate_id", generate_id
                , "type", type
                , "comment", comment
                , "app_ver", app_ver
                );
        }
    }
}

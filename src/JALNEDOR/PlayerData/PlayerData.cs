/*
 * Holds a player's profile and totals and builds a request with them for the PlayerData "Send"
 * URL. The constructor sets only generate_id, appVer and model; name starts null and the counts
 * start at 0. PlayerDataManager.Send takes every value as a separate argument rather than a
 * PlayerData object. PlayerDataJson carries the integer result.
 */
using System;
using UnityEngine;

namespace JALNEDOR.PlayerData
{
    public class PlayerData
    {

        public string generate_id;
        public string name;
        public string appVer;
        public string model;
        public int play_count;
        public int clear_count;
        public int play_time;
        public int ui_setting;


        public PlayerData(string generate_id, string appVer, string model)
        {
            this.generate_id = generate_id;
            this.appVer = appVer;
            this.model = model;
        }

    }
    [Serializable]
    public class PlayerDataJson : Json.JsonBase
    {
        public int result;

        public PlayerDataJson(int result)
        {
            this.result = result;
        }
    }

    public static class PlayerDataManager
    {
        public static Json.JsonController<PlayerDataJson> Send
            (string generate_id
            , string name
            , string appVer
            , string model
            , int play_count
            , int clear_count
            , int play_time
            , int ui_setting
            , Action<PlayerDataJson> success = null
                , Action failure = null)
        {

            // The version is sent under the key "appVer", matching this field's name rather than
            // the "app_ver" key used by the feedback and play-status requests.
            return new Json.JsonController<PlayerDataJson>(Url.PlayerData("Send"), success, failure
                , "generate_id", generate_id
                , "name", name
                , "appVer", appVer
                , "model", model
                , "play_count", play_count
                , "clear_count", clear_count
                ,"play_time", play_time
                , "ui_setting", ui_setting
                );

        }
    }
}

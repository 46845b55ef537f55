/*
 * Holds per-play statistics and builds a request with them for the PlayStatus "Send" URL.
 * PlayStatus is a plain container whose constructor fills only generate_id, debug and app_ver,
 * leaving every counter at 0. PlayStatusManager.Send takes each value as its own argument and
 * never reads a PlayStatus object, so callers copy the fields across by hand. PlayStatusJson
 * carries the integer result.
 */
using System;
using UnityEngine;

namespace JALNEDOR.PlayStatus
{
    public class PlayStatus
    {

        public string generate_id;
        public int stage_level;
        public int result;
        public int size;
        public int paint_block_num;
        public int play_time;
        public int play_time_all;
        public int hint;
        public int perfection;
        public int miss_count;
        public int play_count;
        public int ui_select;




        public int debug;
        public string app_ver;

        /// <summary>
        /// The other fields start at 0 (numbers) and must be set by the caller before their values
        /// are passed to Send.
        /// </summary>
        public PlayStatus(string generate_id, int debug, string app_ver)
        {
            this.generate_id = generate_id;
            this.debug = debug;
            this.app_ver = app_ver;
        }

    }
    [Serializable]
    public class PlayStatusJson : Json.JsonBase
    {
        public int result;

        public PlayStatusJson(int result)
        {
            this.result= result;
        }
    }

    public static class PlayStatusManager
    {
        public static Json.JsonController<PlayStatusJson> Send
            (string generate_id
            , int stage_level
            , int result
            , int size
                ,int paint_block_num
            , int play_time
            , int play_time_all
                ,int hint
                , int perfection
                , int miss_count
                , int play_count
                , int ui_select
            , int debug
            , string app_ver
            , Action<PlayStatusJson> success = null
                , Action failure = null)
        {

            // Keys are the literal strings given here, so renaming a parameter or field does not
            // change what name the value is sent under.
            return new Json.JsonController<PlayStatusJson>(Url.PlayStatus("Send"), success , failure
               , "generate_id", generate_id
               

                , "stage_level",stage_level    
                , "result", result
                , "size", size
                , "paint_block_num",paint_block_num
                , "play_time", play_time
                , "play_time_all",play_time_all
                , "hint", hint
                , "perfection", perfection
                , "miss_count", miss_count
                , "play_count", play_count
                , "ui_select", ui_select

               , "debug", debug
               , "app_ver", app_ver
                );

        }
    }
}

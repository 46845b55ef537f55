/*
 * Holds tutorial choices and builds a request with them for the Tutorial "Send" URL. Only
 * generate_id is set by the constructor; ui_choice, help_skip and play_time start at 0.
 * TutorialManager.Send takes the four values as separate arguments, and TutorialJson carries the
 * integer result.
 */
using System;
using UnityEngine;

namespace JALNEDOR.Tutorial
{
    public class Tutorial
    {
        public string generate_id;
        public int ui_choice;
        public int help_skip;
        public int play_time;


        


        public Tutorial(string generate_id)
        {
            this.generate_id = generate_id;
        }
    }
    [Serializable]
    public class TutorialJson : Json.JsonBase
    {
        public int result;

        public TutorialJson(int result)
        {
            this.result = result;
        }
    }

    public static class TutorialManager
    {
        public static Json.JsonController<TutorialJson> Send
            (string generate_id
            , int ui_choice
            , int help_skip
                ,int play_time
            , Action<TutorialJson> success = null
                , Action failure = null)
        {

            // Keys are the literal strings given here, in the same order as the parameters.
            return new Json.JsonController<TutorialJson>(Url.Tutorial("Send"), success , failure
                                , "generate_id", generate_id
                                , "ui_choice", ui_choice
                                , "help_skip", help_skip
                                , "play_time" ,play_time
                                );

        }
    }
}

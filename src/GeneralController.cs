/*
 * Fetches server-side app settings once and copies each entry into static fields read by other
 * classes. Start builds a General request and passes it a callback. The callback walks the
 * returned list and dispatches on each entry's id to the update prompt, rating dialog, exit dialog
 * and notification settings. Only code that reads those statics after the callback sees the server
 * values; for example, RateDialog copies its texts in its own Start, so a RateDialog started
 * earlier keeps the defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using JALNEDOR;

public class GeneralController : MonoBehaviour {

    /// <summary>
    /// Public so it can be preset; once it is true, Start sends no request.
    /// </summary>
    public bool Shown;

    //レーティングダイアログ表示回数
    public static int RateDialogShowCount = 3;

    //レーティングダイアログ表示開始勝利回数
    public static int RateDialogShowWin = 1;



    void Start () {

        if (Shown == true)
        {
            return;
        }
        Shown = true;

        //リクエストリスト　
        General gr = new General();

        gr.GetGeneralList(cp =>
        {

            // A null or empty list leaves every static at its current value.
            if (cp.generalList == null || cp.generalList.Count == 0)
            {
                return;
            }

            List<GeneralDto> GetList = cp.generalList;



            for (int i = 0; i < GetList.Count; i++)
            {
                //getlist代表アイテム
                var s = GetList[i];

                // Ids 1 and 6, and any id not listed, change nothing.
                switch (s.id)
                {
                    //デバッグフラグ
                    case 1:
                        break;

                        //アプリバージョン情報　アップデート確認
                    case 2:
                        // int1 becomes the show flag, int3 the lower-version value and int4 the
                        // force flag; int2 is not passed. DataSet also raises
                        // MarketInduction.ShowStart, so the version check runs on the next
                        // MarketInduction.Update.
                        MarketInduction.DataSet(s.string1, s.string2, s.int1, s.int3, s.int4);
                        break;

                        //レーティング情報
                    case 3:

                        //レーティングダイアログ表示回数
                        GeneralController.RateDialogShowCount = s.int1;

                        //レーティングダイアログ表示開始勝利回数
                        GeneralController.RateDialogShowWin = s.int2;

                        RateDialog.titleStringJP = s.string1;
                        RateDialog.messageStringJP = s.string2;
                        RateDialog.rateButtonStringJP = s.string3;
                        RateDialog.laterButtonStringJP = s.string4;
                        RateDialog.refuseButtonStringJP = s.string5;


                        break;
                    //タイトルサーバーバナー制御
                    case 4:
                        //2つ目サーバーバナー表示フラグ
                        ExitDialog.ServerUrlButtonUse2 = s.int1;

                        //２つ目サーバースイッチパック説明文JP
                        ExitDialog.ServerButtonTitleString2 = s.string1;

                        //２つ目サーバースイッチパック説明文URLJP
                        ExitDialog.ServerButtonUrlString2 = s.string2;

                        //２つ目サーバースイッチパック説明分英語
                        ExitDialog.ServerButtonTitleStringEN2 = s.string3;
                        break;
                    case 5:

                        SaveData.NoticeReturnTime = s.int1;

                        LocalNotificationController.NotificationMessageReturn = s.string1;

                    
                        break;



                    //カレンダー
                    case 6:

                        break;
                }
            }

            Debug.Log("アプリ情報チェック");


        }, null);

    }
		
    

	

}

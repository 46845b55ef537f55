/*
 * Rating prompt whose texts come from static strings that GeneralController may overwrite from the
 * server. Start copies them to the UI once. The three buttons record the choice in
 * SaveData.AppRateFlg.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateDialog : MonoBehaviour {


    [SerializeField]
    Text titleText;
    [SerializeField]
    Text messageText;
    [SerializeField]
    Text rateButtonText;
    [SerializeField]
    Text laterButtonText;
    [SerializeField]
    Text refuseButtonText;
    [SerializeField]
    GameObject rateDialog;

    //タイトルテキスト
    public static string titleStringJP = "レビューのお願い";

    //メッセージテキスト
    public static string messageStringJP = "少しでもよいアプリになるように\n日々改善をおこなっております。\n★５レビューで応援して頂けると\n開発者一同、大変励みになります";

    //応援ボタン
    public static string rateButtonStringJP = "応援する";

    //あとでボタン
    public static string laterButtonStringJP = "あとで";

    //しないボタン
    public static string refuseButtonStringJP = "しない";


    //レーティング選択したかどうか
    public static bool RateSelectFlg;

    void Start()
    {

        titleText.text = titleStringJP;
        messageText.text = messageStringJP;
        rateButtonText.text = rateButtonStringJP;
        laterButtonText.text = laterButtonStringJP;
        refuseButtonText.text = refuseButtonStringJP ;

    }

    public void RatePositive()
    {
        // -1 ends the prompt; SecondRateDialog.Initialize reopens this dialog only while
        // AppRateFlg is 1.
        SaveData.AppRateFlg = -1;
        rateDialog.SetActive(false);
        RateSelectFlg = true;
        Application.OpenURL("market://details?id=com.obveza.LogicGame");


    }
    public void RateNegative()
    {
        SaveData.AppRateFlg = -1;
        rateDialog.SetActive(false);
    }
    public void RateNeutral()
    {
        // 1 keeps the prompt eligible, so a later SecondRateDialog.Initialize call can show it
        // again; the count restarts at 0.
        SaveData.AppRateFlg = 1;
        SaveData.AppRateCount = 0;
        rateDialog.SetActive(false);
    }
}

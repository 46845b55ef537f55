/*
 * Decides after a game which rating dialog to show and runs a second rating flow. That flow asks
 * whether the player is enjoying the game and sends free-text feedback when they are not. The
 * flags live in PlayerPrefs, so they survive restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecondRateDialog : MonoBehaviour
{
    public const string FirstAppRateFlgSave = "FirstAppRateFlgSave";
    public const string SecondAppRateFlgSave = "SecondAppRateFlgSave";
    //二回目表示スキップ開始カウント
    public const string SecondAppRateCountSave = "SecondAppRateCountSave";

    [SerializeField]
    GameObject dialog1;
    [SerializeField]
    GameObject dialog2;
    [SerializeField]
    GameObject dialog3;
    [SerializeField]
    GameObject rateDialog;
    [SerializeField]
    InputField inputField;


    [SerializeField]
    Text secondRateMeesageText;
    [SerializeField]
    Text secondRateButtonYText;
    [SerializeField]
    Text secondRateButtonNoText;




    //2回目レーティングを使用するかどうか
    public static int ServerSecondRateUseFlg  = 1;

    //2回目のレーティング表示開始回数最大
    public static int ServerSecondRateCountMax = 10;



    //ダイアログメッセージ
    public static string secondRateMeesageString = "花札を楽しんで頂けてますか？";

    //ダイアログYESボタン
    public static string secondRateButtonYString= "はい";

    //ダイアログNOボタン
    public static string secondRateButtonNoString = "あんまり";


    //初回レーティング済み?
    public static int FirstAppRateFlg
    {
        get { return PlayerPrefs.GetInt(FirstAppRateFlgSave, 0); }
        set { PlayerPrefs.SetInt(FirstAppRateFlgSave, value); }
    }

    //２回目のレーティング済み？
    public static int SecondAppRateFlg
    {
        get { return PlayerPrefs.GetInt(SecondAppRateFlgSave, 0); }
        set { PlayerPrefs.SetInt(SecondAppRateFlgSave, value); }
    }

    //2回目のレーティングカウント
    public static int SecondAppRateCount
    {
        get { return PlayerPrefs.GetInt(SecondAppRateCountSave, 0); }
        set { PlayerPrefs.SetInt(SecondAppRateCountSave, value); }
    }

    /// <summary>
    /// Only win == 0 can open anything. The order of checks is as follows. A pending first rating
    /// (AppRateFlg 1) reopens rateDialog. If the server turns the second flow off, nothing opens.
    /// If the second flow has already been shown, nothing opens. Otherwise SecondAppRateFlg is
    /// stored as 1 before dialog1 opens, so the second flow appears once per install. The return
    /// value tells whether a dialog was opened.
    /// </summary>
    public bool Initialize(int win)
    {
        if (win == 0)
        {
            //一回目レーティングフラグ
            if (SaveData.AppRateFlg == 1)
            {
                rateDialog.gameObject.SetActive(true);
                return true;
            }

            //2回目のレーティング機能を使うかどうか
            if (ServerSecondRateUseFlg == 0)
            {
                return false;
            }


            if (SecondAppRateFlg == 1)
            {
                return false;
            }
            SecondAppRateFlg = 1;
            dialog1.gameObject.SetActive(true);
            return true;
        }
        else
        {
            return false;
        }

    }
    private void Start()
    {
    }


    public void DialogPositive1()
    {
        dialog1.gameObject.SetActive(false);



        // A yes answer goes on to the ordinary rating dialog.
        rateDialog.gameObject.SetActive(true);
    }
    public void Dialognegative1()
    {
        dialog1.gameObject.SetActive(false);
        dialog2.gameObject.SetActive(true);

    }
    public void DialogPositive2()
    {

        // Empty input keeps dialog2 open; only text that is not empty is sent.
        if (string.IsNullOrEmpty(inputField.text))
        {
            return;
        }



        dialog2.gameObject.SetActive(false);

        dialog3.gameObject.SetActive(true);


        // Feedback is sent with type 0, and the callbacks are null, so dialog3 shows before any
        // reply and a failure goes unreported.
        JALNEDOR.FeedBack.FeedBackManager.Send(MainManager .User .GenerateId , 0, inputField.text, Application.version, null , null);

    }
    public void Dialognegative2()
    {
        dialog2.gameObject.SetActive(false);
    }
    public void DialogPositive3()
    {
        dialog3.gameObject.SetActive(false);
    }

    public void DialogDebugButton()
    {
        // Opens dialog1 directly, bypassing Initialize and the stored flags.
        dialog1.gameObject.SetActive(true);
    }
}

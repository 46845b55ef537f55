/*
 * Shows an update prompt when the server reports a newer app version. GeneralController passes the
 * server values to the static DataSet, which stores them and raises ShowStart. The next Update of
 * an active MarketInduction clears the flag and runs DialogCheck. DialogCheck opens the dialog at
 * most once per run, because ShowFlg is static. It also sets whether the close button is shown.
 */
using UnityEngine;
using JALNEDOR;
using UnityEngine.UI;

//アップデート案内ダイアログ
public class MarketInduction : MonoBehaviour {


    [SerializeField]
    GameObject dialogObject;//ダイアログオブジェクト

    [SerializeField]
    GameObject closeButton;

    [SerializeField]
    Text titleText;//表示する文言テキスト用
    [SerializeField]
    Text titleSubText;//表示する文言テキスト用
    [SerializeField]
    Text yesButtonText;



    //ダイアログ表示フラグ
    public static bool ShowFlg = false;

    //市場アップデート選択していたら立つ
    public static bool MarketUpdateFlg = false ;

    static string ServerAppMessage = "更新があります";//表示する文言
    static string ServerAppVer = "1.0.0";
    static int ServerAppShow = 0;
    static int ServerAppForce = 0;
    static int ServerAppVerLower = 0;

    public static int AppVersion = 1;//端末に保存されてるアプリのバージョン


    //始まり
    public static bool ShowStart;

    public static void DataSet(string serverAppVer, string serverAppMessage, int serverAppShow, int serverAppVerLower, int serverAppForce)
    {
        ServerAppVer = serverAppVer;

        ServerAppMessage = serverAppMessage;

        ServerAppShow = serverAppShow;

        ServerAppVerLower = serverAppVerLower;

        ServerAppForce = serverAppForce;

        // Polled by Update, so the check happens on the next frame rather than inside the server
        // callback.
        ShowStart = true;
    }


    void Update()
    {
        if (ShowStart)
        {
            ShowStart = false;
            DialogCheck();
        }
    }

    public void YesButton()
    {
        //ストアへ飛ばす
        Application.OpenURL("market://details?id=com.obveza.LogicGame");
        MarketUpdateFlg = false;
    }
    public void NoButton()
    {
        this.gameObject .SetActive(false);
        MarketUpdateFlg = false;
    }

    void DialogCheck()
    {
        //ダイアログ切り替わりメッセージ
        titleSubText.text = ServerAppMessage;

        //バージョンが違う
        if (ShowFlg == false && ServerAppShow == 1 && ApplicationExtensions.CompareVersion(ServerAppVer, Application.version) == 1)
        {
            dialogObject.gameObject.SetActive(true);
            ShowFlg = true;
            MarketUpdateFlg = true;

            //メッセージ
            titleSubText.text = ServerAppMessage;
            Debug.Log("更新あり");
        }
        else
        {
            Debug.Log("更新なし");
        }

        //強制アップデート
        if (ServerAppForce == 0)
        {
            //あとでボタン
            closeButton.gameObject.SetActive(true);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// 終了ダイアログのサーバーバナー設定（GeneralControllerがサーバーの項目4から設定する）
/// </summary>
public class ExitDialog
{
    //2つ目サーバーバナー表示フラグ
    public static int ServerUrlButtonUse2 = 0;

    //２つ目サーバースイッチパック説明文JP
    public static string ServerButtonTitleString2 = string.Empty;

    //２つ目サーバースイッチパック説明文URLJP
    public static string ServerButtonUrlString2 = string.Empty;

    //２つ目サーバースイッチパック説明分英語
    public static string ServerButtonTitleStringEN2 = string.Empty;
}

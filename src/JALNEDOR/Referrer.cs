namespace JALNEDOR
{
    using JALNEDOR.Json;

    /// <summary>
    /// リファラー
    /// </summary>
    public class Referrer
    {
        /// <summary>
        /// sendReferrerTypeUser
        /// ユーザーIDをリファラーとして送信
        /// </summary>
        public void SendReferrerTypeUser(string generateId)
        {
            // The reply carries nothing but eof, so it is only logged.
            new JsonController<JsonBase>(Url.Referrer("SendReferrerTypeUser"), null, null,
                 "generateId", generateId
            );
        }
    }
}

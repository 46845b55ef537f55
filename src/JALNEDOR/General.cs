namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;

    /// <summary>
    /// アプリ情報
    /// </summary>
    public class General
    {
        /// <summary>
        /// getGeneralList
        /// アプリ情報一覧を取得
        /// </summary>
        public void GetGeneralList(Action<GeneralJson> success, Action failure)
        {
            new JsonController<GeneralJson>(Url.General("GetGeneralList"), success, failure);
        }
    }
}

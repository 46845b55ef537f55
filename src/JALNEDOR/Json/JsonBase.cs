namespace JALNEDOR.Json
{
    using System;

    /// <summary>
    /// サーバからのレスポンスJsonの基底
    /// </summary>
    [Serializable]
    public class JsonBase
    {
        /// <summary>
        /// true : 処理終了
        /// </summary>
        public bool eof;

        /// <summary>
        /// サーバサイド処理中に発生したエラー
        /// </summary>
        public string error;

        /// <summary>
        /// サーバーの日時
        /// </summary>
        public string serverDateTime;
    }
}

namespace JALNEDOR
{
    /// <summary>
    /// 報酬イベント
    /// </summary>
    public interface IIncentiveEvent
    {
        /// <summary>
        /// 報酬入手結果
        /// </summary>
        /// <param name="judge">[true]報酬入手[false]報酬未入手</param>
        /// <param name="incentiveController">呼び出し元のController</param>
        void OnJudge(bool judge, IncentiveController incentiveController);

        /// <summary>
        /// 入手した報酬の最終結果を通知する
        /// </summary>
        void Last();
    }
}

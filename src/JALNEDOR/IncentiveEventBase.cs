/*
 * Base for components that receive the result of an incentive judge and can later report the final
 * outcome. OnJudge remembers the calling controller, and Last forwards to that controller's Last.
 */
namespace JALNEDOR
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 報酬イベントの基底
    /// </summary>
    [Serializable]
    public abstract class IncentiveEventBase : MonoBehaviour, IIncentiveEvent
    {
        /// <summary>
        /// The incentive controller.
        /// </summary>
        public IncentiveController IncentiveController { get; private set; }

        /// <summary>
        /// 報酬入手結果
        /// </summary>
        /// <param name="judge">[true]報酬入手[false]報酬未入手</param>
        /// <param name="incentiveController">呼び出し元のController</param>
        public virtual void OnJudge(bool judge, IncentiveController incentiveController)
        {
            // Overrides must call this base method, or Last will find no controller.
            IncentiveController = incentiveController;
        }

        /// <summary>
        /// 入手した報酬の最終結果を通知する
        /// </summary>
        public virtual void Last()
        {
            // Before any OnJudge call there is no controller, so Last does nothing.
            if (IncentiveController == null)
            {
                return;
            }
            IncentiveController.Last();
        }
    }
}

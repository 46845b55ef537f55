/*
 * Runs an incentive check for one configured spot and keeps the outcome for later use. Judge takes
 * the shared Incentive.DefaultIncentive and hands it the spot, this component and the serialized
 * event list, then stores the dto it picks. Last reports that stored dto back to the same
 * Incentive, and OpenUrl opens the dto's url, so both expect an earlier Judge call that got past
 * its guard.
 */
namespace JALNEDOR
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// 報酬コントロール
    /// </summary>
    public class IncentiveController : MonoBehaviour
    {
        /// <summary>
        /// 報酬タイミング
        /// </summary>
        [SerializeField]
        private int _spot;

        /// <summary>
        /// 有効なタイミング
        /// </summary>
        [SerializeField]
        private bool _onEnable;

        /// <summary>
        /// 報酬リストで一番初めに処理を行う報酬
        /// </summary>
        [SerializeField]
        private Incentive _incentive;
        /// <summary>
        /// 報酬リストで一番初めに処理を行う報酬
        /// </summary>
        public Incentive Incentive
        {
            get
            {
                return _incentive;
            }
            private set
            {
                _incentive = value;
            }
        }

        /// <summary>
        /// 報酬リストで一番初めに処理を行う報酬Dto
        /// </summary>
        [SerializeField]
        private IncentiveDto _incentiveDto;
        /// <summary>
        /// 報酬リストで一番初めに処理を行う報酬Dto
        /// </summary>
        public IncentiveDto IncentiveDto
        {
            get
            {
                return _incentiveDto;
            }
            private set
            {
                _incentiveDto = value;
            }
        }

        /// <summary>
        /// 結果判定後に送られるイベント
        /// </summary>
        [SerializeField]
        private List<IncentiveEventBase> _incentiveEventList = new List<IncentiveEventBase>();

        /// <summary>
        /// 有効なタイミング時に報酬判定
        /// </summary>
        private void OnEnable()
        {
            // Runs on every enable, not only the first, so an object that is disabled and enabled
            // again judges again.
            if (_onEnable)
            {
                Judge();
            }
        }

        /// <summary>
        /// 報酬判定(プロパティに反映)
        /// </summary>
        /// <returns></returns>
        public bool Judge()
        {
            // A missing default incentive, or one with a null or empty dto list, returns false and
            // leaves Incentive and IncentiveDto as they were.
            if (Incentive.DefaultIncentive == null || Incentive.DefaultIncentive.IncentiveDtoList == null || Incentive.DefaultIncentive.IncentiveDtoList.Count == 0)
            {
                return false;
            }
            else
            {
                IncentiveDto = null;
                Incentive = Incentive.DefaultIncentive;
                // The backing field is passed because a property can't be an out argument; the
                // result of Incentive.Judge is returned unchanged.
                return Incentive.Judge(_spot, out _incentiveDto, _incentiveEventList, this);
            }
        }

        /// <summary>
        /// プロパティに保持しているdtoを最終結果としてIncentiveに通知する
        /// </summary>
        public void Last()
        {
            Incentive.Last(IncentiveDto);
        }

        /// <summary>
        /// InspectorのImageにボタンをくっつけるならここを参照して
        /// </summary>
        public void OpenUrl()
        {
            // Opens the url of the dto chosen by the most recent Judge call.
            Application.OpenURL(IncentiveDto.url);
        }
    }
}

namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 報酬
    /// </summary>
    [Serializable]
    public class Incentive
    {
        /// <summary>
        /// 報酬タイミングごとの判定回数(後ろに報酬タイミング)
        /// </summary>
        private const string ViewCountKey = "JALNEDOR.Incentive.ViewCount.";

        /// <summary>
        /// Lastで通知された報酬(後ろに報酬Id)
        /// </summary>
        private const string LastKey = "JALNEDOR.Incentive.Last.";

        /// <summary>
        /// サーバから取得した報酬
        /// </summary>
        public static Incentive DefaultIncentive { get; private set; }

        /// <summary>
        /// 報酬リスト(サーバの順)
        /// </summary>
        public List<IncentiveDto> IncentiveDtoList { get; private set; }

        /// <summary>
        /// getIncentiveList
        /// 報酬リストを取得してDefaultIncentiveに設定
        /// </summary>
        public static void SetDefaultIncentive(Action<IncentiveJson> success, Action failure)
        {
            new JsonController<IncentiveJson>(Url.Incentive("GetIncentiveList"),
                (json) =>
                {
                    // Set before success runs, so the callback can judge at once.
                    DefaultIncentive = new Incentive();
                    DefaultIncentive.IncentiveDtoList = json.incentiveList;
                    if (success != null)
                    {
                        success(json);
                    }
                },
                failure
            );
        }

        /// <summary>
        /// 報酬判定
        /// </summary>
        /// <param name="spot">報酬タイミング</param>
        /// <param name="incentiveDto">最初に条件を満たした報酬(なければnull)</param>
        /// <param name="incentiveEventList">結果を通知するイベント</param>
        /// <param name="incentiveController">呼び出し元のController</param>
        /// <returns>[true]報酬入手[false]報酬未入手</returns>
        public bool Judge(int spot, out IncentiveDto incentiveDto, IEnumerable<IIncentiveEvent> incentiveEventList, IncentiveController incentiveController)
        {
            // 0スタートの表示回数。判定のたびに1増える
            int viewCount = PlayerPrefs.GetInt(ViewCountKey + spot);
            PlayerPrefs.SetInt(ViewCountKey + spot, viewCount + 1);
            PlayerPrefs.Save();

            incentiveDto = null;
            foreach (IncentiveDto dto in IncentiveDtoList)
            {
                if (Judge(dto, spot, viewCount))
                {
                    incentiveDto = dto;
                    break;
                }
            }

            bool judge = (incentiveDto != null);
            foreach (IIncentiveEvent incentiveEvent in incentiveEventList)
            {
                incentiveEvent.OnJudge(judge, incentiveController);
            }
            return judge;
        }

        /// <summary>
        /// 報酬の最終結果(lastの報酬は以降表示しない)
        /// </summary>
        public void Last(IncentiveDto incentiveDto)
        {
            // A failed judge leaves the controller's dto null; nothing is taken then.
            if (incentiveDto == null)
            {
                return;
            }
            PlayerPrefs.SetInt(LastKey + incentiveDto.id, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 報酬1件の判定
        /// </summary>
        private bool Judge(IncentiveDto dto, int spot, int viewCount)
        {
            if (!dto.active || dto.spot != spot || !dto.JudgeLanguage() || !JudgeAppVer(dto.appVer) || !JudgePeriod(dto.start, dto.end))
            {
                return false;
            }

            // firstView回目から表示。intervalが1なら毎回、2なら1回飛ばし、0ならfirstView回目だけ
            int count = viewCount - dto.firstView;
            if (count < 0 || (dto.interval > 0 && count % dto.interval != 0) || (dto.interval <= 0 && count != 0))
            {
                return false;
            }

            // lastの報酬はLastで通知された後は表示しない
            return !(dto.last && PlayerPrefs.GetInt(LastKey + dto.id) == 1);
        }

        /// <summary>
        /// 対象アプリバージョン判定(空なら全バージョン)
        /// </summary>
        private bool JudgeAppVer(string appVer)
        {
            if (string.IsNullOrEmpty(appVer))
            {
                return true;
            }
            return Array.IndexOf(appVer.Replace(" ", string.Empty).Split(','), Application.version) >= 0;
        }

        /// <summary>
        /// 対象期間判定(日本時間、空なら期限なし)
        /// </summary>
        private bool JudgePeriod(string start, string end)
        {
            DateTime now = DateTime.UtcNow.AddHours(9);
            if (!string.IsNullOrEmpty(start) && now < DateTime.Parse(start))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(end) && DateTime.Parse(end) < now)
            {
                return false;
            }
            return true;
        }
    }
}

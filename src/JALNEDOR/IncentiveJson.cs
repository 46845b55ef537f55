/*
 * Server response carrying the incentive dto list next to the shared status fields.
 */
namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 報酬情報のJson
    /// </summary>
    [Serializable]
    public class IncentiveJson : JsonBase
    {
        public List<IncentiveDto> incentiveList;
    }
}

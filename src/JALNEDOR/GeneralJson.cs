namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// アプリ情報のJson
    /// </summary>
    [Serializable]
    public class GeneralJson : JsonBase
    {
        /// <summary>
        /// Filled by JsonUtility from the server reply.
        /// </summary>
        public List<GeneralDto> generalList;
    }
}

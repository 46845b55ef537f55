/*
 * Server response carrying the present list next to the shared status fields.
 */
namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// PresentのJson
    /// </summary>
    [Serializable]
    public class PresentJson : JsonBase
    {
        public List<PresentDto> presentList;
    }
}

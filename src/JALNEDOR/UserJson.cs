/*
 * The user reply: JsonBase's fields plus the user's server-issued id.
 */
namespace JALNEDOR
{
    using JALNEDOR.Json;
    using System;

    /// <summary>
    /// UserのJson
    /// </summary>
    [Serializable]
    public class UserJson : JsonBase
    {
        public UserDto user;
    }
}

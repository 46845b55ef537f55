namespace JALNEDOR
{
    using System;

    /// <summary>
    /// ユーザーDto
    /// </summary>
    [Serializable]
    public class UserDto
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public string generateId;
    }
}

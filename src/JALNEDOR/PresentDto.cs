namespace JALNEDOR
{
    using System;

    /// <summary>
    /// プレゼント
    /// </summary>
    [Serializable]
    public class PresentDto
    {
        /// <summary>
        /// プレゼントID(pp_presents.id)
        /// </summary>
        public int id;

        /// <summary>
        /// アイテムID(pp_items.id)
        /// </summary>
        public int itemId;

        /// <summary>
        /// アイテム数量
        /// </summary>
        public int count;

        /// <summary>
        /// タイトル
        /// </summary>
        public string title;

        /// <summary>
        /// プレゼント概要
        /// </summary>
        public string description;

        /// <summary>
        /// 付与日時(日本+9)
        /// yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string start;

        /// <summary>
        /// 受け取り期限(日本+9)
        /// yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string end;

        private DateTime _start;

        /// <summary>
        /// 付与日時(日本+9)
        /// </summary>
        public DateTime Start
        {
            get
            {
                // Parsed lazily once; MinValue marks the not-yet-parsed state.
                if (_start == DateTime.MinValue)
                {
                    // Uses the device culture and throws on a null or malformed string. The result
                    // carries no time zone.
                    _start = DateTime.Parse(start);
                }
                return _start;
            }
        }

        private DateTime _end;

        /// <summary>
        /// 受け取り期限(日本+9)
        /// </summary>
        public DateTime End
        {
            get
            {
                if (_end == DateTime.MinValue)
                {
                    _end = DateTime.Parse(end);
                }
                return _end;
            }
        }
    }
}

namespace JALNEDOR
{
    using System;

    /// <summary>
    /// アプリ情報Dto(項目の意味はidごとに違う)
    /// </summary>
    [Serializable]
    public class GeneralDto
    {
        /// <summary>
        /// アプリ情報Id
        /// </summary>
        public int id;

        public int int1;

        public int int2;

        public int int3;

        public int int4;

        public string string1;

        public string string2;

        public string string3;

        public string string4;

        public string string5;
    }
}

namespace JALNEDOR
{
    /// <summary>
    /// アプリ情報の拡張
    /// </summary>
    public static class ApplicationExtensions
    {
        /// <summary>
        /// バージョン比較("1.10.0"は"1.9.2"より新しい、足りない桁は0)
        /// </summary>
        /// <returns>[1]aが新しい [0]同じ [-1]aが古い</returns>
        public static int CompareVersion(string a, string b)
        {
            string[] aArray = a.Split('.');
            string[] bArray = b.Split('.');
            for (int i = 0, max = System.Math.Max(aArray.Length, bArray.Length); i < max; i++)
            {
                int aNumber = 0;
                int bNumber = 0;
                // A missing or non-numeric part counts as 0.
                if (i < aArray.Length)
                {
                    int.TryParse(aArray[i], out aNumber);
                }
                if (i < bArray.Length)
                {
                    int.TryParse(bArray[i], out bNumber);
                }
                if (aNumber != bNumber)
                {
                    return aNumber > bNumber ? 1 : -1;
                }
            }
            return 0;
        }
    }
}

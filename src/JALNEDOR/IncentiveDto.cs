namespace JALNEDOR
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 報酬Dto
    /// </summary>
    [Serializable]
    public class IncentiveDto
    {
        /// <summary>
        /// 報酬Id
        /// </summary>
        public int id;

        /// <summary>
        /// 報酬ポイントId
        /// </summary>
        public int spot;

        /// <summary>
        /// [true]報酬情報を有効にする [false]報酬情報を無効にする
        /// </summary>
        public bool active;

        /// <summary>
        /// 対象言語(codeはカンマ区切りで複数設定可)
        /// </summary>
        public string language;

        /// <summary>
        /// %台の報酬だけ設定したい場合はこちら : 指定画面の表示回数(0スタート)
        /// </summary>
        public int firstView;

        /// <summary>
        /// [true]以降表示しない[false]何度でも表示する
        /// </summary>
        public bool last;

        /// <summary>
        /// firstView以降何度でも表示したい場合に頻度(1だと毎回表示、2だと１回飛ばしで表示されます)
        /// </summary>
        public int interval;

        /// <summary>
        /// 報酬メッセージ番号
        /// </summary>
        public int incentiveType;

        /// <summary>
        /// 報酬量
        /// </summary>
        public int incentiveVolume;

        /// <summary>
        /// 報酬メッセージ報酬タイトル(言語別)
        /// </summary>
        public string title;

        /// <summary>
        /// 報酬メッセージ報酬メッセージ(言語別)
        /// </summary>
        public string message;

        /// <summary>
        /// 報酬メッセージ報酬[OK]ボタン(言語別)
        /// </summary>
        public string textOk;

        /// <summary>
        /// 報酬メッセージ報酬[キャンセル]ボタン(言語別)
        /// </summary>
        public string textNg;

        /// <summary>
        /// イメージ表示用の画像名
        /// </summary>
        public string imageName;

        /// <summary>
        /// 画像をクリックした時に飛ばしたいURL(言語別)
        /// </summary>
        public string url;

        /// <summary>
        /// 対象アプリバージョン(バージョンはカンマ区切りで複数設定可)
        /// </summary>
        public string appVer;

        /// <summary>
        /// 対象期間の開始(日本時間)
        /// </summary>
        public string start;

        /// <summary>
        /// 対象期間の終了(日本時間)
        /// </summary>
        public string end;

        /// <summary>
        /// 対象言語判定
        /// </summary>
        /// <returns></returns>
        public bool JudgeLanguage()
        {
            // No language set means the entry applies to all languages.
            if (string.IsNullOrEmpty(language))
            {
                return true;
            }

            string[] languageArray = language.ToLower().Replace(" ", string.Empty).Replace("　", string.Empty).Split(',');
            string systemLanguage = Application.systemLanguage.ToString().ToLower().Replace(" ", string.Empty).Replace("　", string.Empty);

            int plainCount = 0;
            for (int i = 0, max = languageArray.Length; i < max; i++)
            {
                string s = languageArray[i];
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                // An entry starting with '!' is a negation; a match on it returns false, a match
                // on a plain entry returns true.
                bool result = (s[0] != '!');
                if (result)
                {
                    plainCount++;
                }

                // Substring match against the Unity SystemLanguage name, lower-cased with half-
                // and full-width spaces removed, so "english" matches English.
                if (s.Contains(systemLanguage))
                {
                    return result;
                }
            }

            // With no match, a list made only of negations allows every other language; any plain
            // entry turns it into an allow-list. For example "!japanese" passes English, while
            // "english" rejects Japanese.
            return plainCount == 0;
        }
    }
}

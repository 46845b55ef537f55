namespace JALNEDOR.Purchase2
{
    using System;
    using UnityEngine.Purchasing;

    /// <summary>
    /// 商品情報のDto
    /// </summary>
    [Serializable]
    public class ProductDto
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public int id;

        /// <summary>
        /// 商品名
        /// </summary>
        public string name;

        /// <summary>
        /// ストア登録用の商品ID
        /// </summary>
        public string productId;

        /// <summary>
        /// 購入対象数
        /// </summary>
        public int volume;

        /// <summary>
        /// 価格
        /// </summary>
        public int price;

        /// <summary>
        /// 商品タイプ
        /// UnityEngine.Purchasing.ProductType
        /// </summary>
        public int productType;

        /// <summary>
        /// 購入対象の曜日
        /// </summary>
        public int weekday;

        /// <summary>
        /// 販売開始時間(時間のみ)
        /// </summary>
        public TimeSpan dayStart;

        /// <summary>
        /// 販売終了時間(時間のみ)
        /// </summary>
        public TimeSpan dayEnd;

        /// <summary>
        /// 販売開始日(日付のみ)
        /// </summary>
        public DateTime start;

        /// <summary>
        /// 販売終了日(日付のみ)
        /// </summary>
        public DateTime end;

        /// <summary>
        /// ゲーム用の商品データ
        /// </summary>
        public Product product;

        /// <summary>
        /// 購入可能かどうか
        /// </summary>
        public bool isPurchased;
    }
}

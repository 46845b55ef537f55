namespace JALNEDOR
{
    using UnityEngine;

    /// <summary>
    /// GameObjectの拡張
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// 同じ親の下に複製を作る
        /// </summary>
        /// <returns>複製</returns>
        public static GameObject Clone(this GameObject gameObject)
        {
            return Object.Instantiate(gameObject, gameObject.transform.parent);
        }
    }
}

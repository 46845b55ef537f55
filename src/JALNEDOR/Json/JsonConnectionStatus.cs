/*
 * Seven named states of a JSON connection, declared in order from Connecting to TimeOut.
 */
namespace JALNEDOR.Json
{
    /// <summary>
    /// 通信状態
    /// </summary>
    public enum JsonConnectionStatus
    {
        Connecting,
        Success,
        Failure,
        JsonLack,
        JsonDeserializationFailure,
        WWWError,
        TimeOut,
    }
}

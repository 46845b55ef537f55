// Stand-in for Unity IAP (UnityEngine.Purchasing.IExtensionProvider); no store extensions are called.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }
}

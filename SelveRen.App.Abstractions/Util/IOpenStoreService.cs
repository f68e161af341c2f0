/*
 * Names an app store and opens it.
 */
namespace SelveRen.App.Abstractions.Util
{
    public interface IOpenStoreService
    {
        string StoreName { get; }
        void OpenStore();
    }
}

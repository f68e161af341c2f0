/*
 * Exposes one read-only file path string.
 */
namespace SelveRen.App.Abstractions.Util
{
    public interface IFilePathService
    {
        string FilePath { get; }
    }
}

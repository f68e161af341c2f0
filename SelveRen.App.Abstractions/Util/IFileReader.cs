/*
 * Stores text under a file name, reads it back asynchronously by resource name, and saves image
 * bytes with a title and description.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Util
{
    public interface IFileReader
    {
        void Store(string fileName, string content);
        Task<string> Retrieve(string resourceName);
        Task SaveImage(string imageTitle, string imageDescription, byte[] imageBytes);
    }
}

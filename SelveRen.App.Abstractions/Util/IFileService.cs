/*
 * Maps a file name to a local path, writes text content, and saves image bytes to the gallery
 * asynchronously.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Util
{
    public interface IFileService
    {
        string GetLocalFilePath(string filename);
        Task SaveImageToGallery(string imageTitle, string description, byte[] source);
        void SaveContent(string filename, string content);
    }
}

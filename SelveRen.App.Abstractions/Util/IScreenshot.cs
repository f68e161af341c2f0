/*
 * Captures the screen asynchronously and returns the image as a byte array.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Util
{
    public interface IScreenshot
    {
        Task<byte[]> TakeScreenshotAsync();
    }
}

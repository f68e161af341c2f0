/*
 * Stores text and saves images through the injected file service, and reads text resources
 * embedded in this assembly.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Util;

namespace SelveRen.App.Core.Util
{
    public class FileReader : IFileReader
    {
        private readonly IFileService _fileService;
        
        public FileReader(IFileService fileService)
        {
            _fileService = fileService;
        }

        public void Store(string fileName, string content)
        {
            _fileService.SaveContent(fileName, content);
        }

        public async Task<string> Retrieve(string resourceName)
        {
            Assembly assembly = typeof(FileReader).GetTypeInfo().Assembly;

            // The name must be the full manifest resource name; for an unknown name this returns
            // null and the StreamReader constructor throws ArgumentNullException.
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            // Disposing the reader also closes the resource stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }

        public async Task SaveImage(string imageTitle, string imageDescription, byte[] imageBytes)
        {
            await _fileService.SaveImageToGallery(imageTitle, imageDescription, imageBytes);
        }
    }
}

using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Models;
using Xamarin.Essentials;

namespace SelveRen.App.Core.Services
{
    /// <summary>
    /// Offers a file to the phone's share sheet.
    /// </summary>
    public class ShareDocumentService : IShareDocumentService
    {
        public Task ShareFile(Models.ShareFile file) => Share.RequestAsync(new ShareFileRequest
        {
            File = new Xamarin.Essentials.ShareFile(file.FullPath, file.ContentType)
        });
    }
}

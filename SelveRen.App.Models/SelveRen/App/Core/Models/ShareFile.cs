/*
 * Names a file to share by its full path and content type.
 */
namespace SelveRen.App.Core.Models
{
    public class ShareFile
    {
        public string FullPath { get; set; }

        public string ContentType { get; set; }
    }
}

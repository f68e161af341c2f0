/*
 * Carries raw content bytes together with their content type string.
 */
namespace SelveRen.App.Models.Service
{
    public class ContentResponse
    {
        public byte[] Content { get; set; }
        public string ContentType { get; set; }
    }
}

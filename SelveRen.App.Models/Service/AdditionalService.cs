/*
 * Holds the name of one additional service as text.
 */
namespace SelveRen.App.Models.Service
{
    public class AdditionalService
    {
        public string ServiceName { get; set; }
    }
}

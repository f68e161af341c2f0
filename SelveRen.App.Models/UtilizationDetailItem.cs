/*
 * Holds the title, value and icon text for one utilization detail row.
 */
namespace SelveRen.App.Models
{
    public class UtilizationDetailItem
    {
        public string Title { get; set; }

        public string Value { get; set; }

        public string Icon { get; set; }
    }
}

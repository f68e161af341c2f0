/*
 * Pairs the stored Value of a picker entry with the DisplayValue shown for it.
 */
namespace SelveRen.App.Models
{
    public class PickerPopupItem
    {
        public string Value { get; set; }

        public string DisplayValue { get; set; }
    }
}

using SelveRen.App.Core.Models;
using Xamarin.Forms;

namespace SelveRen.App.DataTemplateSelectors
{
    /// <summary>
    /// Rows that can be called get the three-row template with its call action.
    /// </summary>
    public class ProfileItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalProfileItem { get; set; }
        public DataTemplate ThreeRowsTextProfileItem { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item is ProfileItem profileItem && profileItem.CallCommand != null ? ThreeRowsTextProfileItem : NormalProfileItem;
    }
}

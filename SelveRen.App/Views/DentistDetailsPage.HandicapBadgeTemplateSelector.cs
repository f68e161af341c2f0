/*
 * Chooses a badge template for an accessibility item from its nullable AvailableHandicap flag,
 * using three templates made once per selector.
 */
using SelveRen.App.Abstractions.Models;
using Xamarin.Forms;

namespace SelveRen.App.Views
{
	public partial class DentistDetailsPage : ContentPage
	{
		/// <summary>
		/// Picks the accessibility badge by what is known: available (check), not available
		/// (cross) or unknown (no mark).
		/// </summary>
		private sealed class HandicapBadgeTemplateSelector : DataTemplateSelector
		{
			private readonly DataTemplate _available;
			private readonly DataTemplate _notAvailable;
			private readonly DataTemplate _unknown;

			public HandicapBadgeTemplateSelector(DentistDetailsPage page)
			{
				// The available template comes from the page's own factory; the other two build
				// their content from template classes when used.
				_available = page.CreateHandicapBadgeTemplate();
				_notAvailable = new DataTemplate(() => new NotAvailableHandicapBadgeTemplate { parentValues = new object[] { page } }.LoadDataTemplate());
				_unknown = new DataTemplate(() => new UnknownHandicapBadgeTemplate().LoadDataTemplate());
			}

			protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
			{
				// A null item or one of another type gives null here and so the unknown badge, as
				// does a null flag.
				var available = (item as HandicapAccesibilitiesItem)?.AvailableHandicap;
				return available == true ? _available : available == false ? _notAvailable : _unknown;
			}
		}
	}
}

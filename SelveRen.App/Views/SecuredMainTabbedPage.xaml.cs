/*
 * Tabbed main page that, when the user switches tabs, returns the tab being left to its root page.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuredMainTabbedPage : Xamarin.Forms.TabbedPage
	{
		public SecuredMainTabbedPage()
		{
			InitializeComponent();

			PropertyChanging += SecuredMainTabbedPage_PropertyChanging;
		}

		private void SecuredMainTabbedPage_PropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			// PropertyChanging runs before the switch, so CurrentPage is still the old tab; every
			// tab must be a CustomNavigationPage or this cast throws.
			if (e.PropertyName == "CurrentPage")
			{
				((Controls.CustomNavigationPage)CurrentPage).GoBackToRootAsync();
			}
		}
	}
}

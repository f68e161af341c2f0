/*
 * Xamarin.Forms content page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UtilizationDetailItemPage : ContentPage
	{
		public UtilizationDetailItemPage()
		{
			// Builds the XAML-declared layout; its named elements exist only after this call.
			InitializeComponent();
		}
	}
}

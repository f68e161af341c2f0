/*
 * Xamarin.Forms page whose constructor only loads the layout compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FinishOfficeTransferPage : ContentPage
	{
		public FinishOfficeTransferPage ()
		{
			// Builds the XAML-declared controls; without this call the page shows nothing.
			InitializeComponent ();
		}
	}
}

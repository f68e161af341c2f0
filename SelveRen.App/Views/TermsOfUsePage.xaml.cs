/*
 * Code-behind for a Xamarin.Forms page whose content is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUsePage : ContentPage
	{
		public TermsOfUsePage()
		{
			// Builds the controls declared in the XAML; run it before using them.
			InitializeComponent ();
		}
	}
}

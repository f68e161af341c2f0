/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MemberPage : ContentView
	{
		public MemberPage ()
		{
			// Builds the elements declared in the XAML, so they exist after construction.
			InitializeComponent ();
		}
	}
}

/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SelveRen.App.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileItemsListView : ContentView
	{
        public ProfileItemsListView ()
		{
			// Builds the XAML-defined content; named elements stay null until this runs.
			InitializeComponent ();
		}
    }
}

/*
 * Compiled XAML page that loads its markup and ignores back-button presses.
 */
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : Xamarin.Forms.ContentPage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }
    }
}

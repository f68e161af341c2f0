/*
 * Xamarin.Forms page code-behind that loads its compiled XAML and blocks the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCoveragePage : ContentPage
    {
        public SelectCoveragePage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so it does not pop this page.
            return true;
        }
    }
}

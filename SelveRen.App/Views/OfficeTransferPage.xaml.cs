/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using Prism.Navigation.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfficeTransferPage : ContentPage
    {
        public OfficeTransferPage()
        {
            // Loads the XAML-declared controls; without this call the page shows no content.
            InitializeComponent();
        }
    }
}

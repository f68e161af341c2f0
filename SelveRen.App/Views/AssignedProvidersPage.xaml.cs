/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignedProvidersPage : ContentPage
    {
        public AssignedProvidersPage()
        {
            // Loads the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}

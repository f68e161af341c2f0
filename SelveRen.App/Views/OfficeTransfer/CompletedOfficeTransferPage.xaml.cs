/*
 * Xamarin.Forms page with no logic of its own; all of its content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views.OfficeTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedOfficeTransferPage : ContentPage
    {
        public CompletedOfficeTransferPage()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}

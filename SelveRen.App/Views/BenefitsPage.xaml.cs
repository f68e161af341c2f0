/*
 * Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BenefitsPage : ContentPage
    {
        public BenefitsPage()
        {
            // Builds the XAML-defined controls; they don't exist before this call.
            InitializeComponent();
        }
    }
}

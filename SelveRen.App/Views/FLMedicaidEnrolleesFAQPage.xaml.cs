/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FLMedicaidEnrolleesFAQPage : ContentPage
    {
        public FLMedicaidEnrolleesFAQPage()
        {
            // Builds the page's XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose whole layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDentalPlanPage : ContentPage
    {
        public SelectDentalPlanPage()
        {
            // Builds the XAML layout; named elements are null before this runs.
            InitializeComponent();
        }
    }
}

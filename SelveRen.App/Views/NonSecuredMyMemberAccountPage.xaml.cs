/*
 * Content page whose entire layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonSecuredMyMemberAccountPage : ContentPage
    {
        public NonSecuredMyMemberAccountPage()
        {
            // Builds the XAML-defined controls, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}

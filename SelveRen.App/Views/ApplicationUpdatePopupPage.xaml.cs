/*
 * Full-screen page with no navigation bar that ignores the hardware back button, so the user
 * cannot leave it by navigating back.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationUpdatePopupPage : ContentPage
    {
        public ApplicationUpdatePopupPage()
        {
            InitializeComponent();     
            // Hiding the bar also removes its back arrow, which works together with the
            // back-button override below.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        #region View events

        // Prevent Back button to close popup.
        protected override bool OnBackButtonPressed() => true;
        #endregion
    }
}

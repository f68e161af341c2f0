/*
 * Popup page code-behind that loads its compiled XAML content and suppresses the navigation bar on
 * construction.
 */
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyIDCardFullPage : PopupPage
    {
        public MyIDCardFullPage()
        {
            InitializeComponent();
            // Only takes effect if the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}

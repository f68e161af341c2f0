/*
 * Defines a popup page with no behavior beyond building its XAML-defined layout.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPopUpPage : PopupPage
    {
        /// <summary>
        /// InitializeComponent creates the declared controls, so it must run before they are used.
        /// </summary>
        public ContactUsPopUpPage() =>
            InitializeComponent();
    }
}

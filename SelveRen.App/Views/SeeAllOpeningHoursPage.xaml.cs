/*
 * Popup page code-behind, built on the Rg.Plugins.Popup PopupPage base, whose only logic is
 * loading its compiled XAML layout.
 */
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeeAllOpeningHoursPage : PopupPage
    {
        public SeeAllOpeningHoursPage()
        {
            // Builds the XAML-declared visual tree, so named controls stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}

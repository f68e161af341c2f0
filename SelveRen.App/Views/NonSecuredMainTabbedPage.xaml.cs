/*
 * A tabbed page that resets the tab being left to its root page whenever the selected tab changes.
 */
using SelveRen.App.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonSecuredMainTabbedPage : TabbedPage
    {
        public NonSecuredMainTabbedPage()
        {
            InitializeComponent();
            PropertyChanging += NonSecuredMainTabbedPage_PropertyChanging;
        }

        void NonSecuredMainTabbedPage_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // PropertyChanging fires before the switch, so CurrentPage is still the outgoing tab;
            // every tab must be a CustomNavigationPage or this cast throws.
            if (e.PropertyName == nameof(CurrentPage))
                ((CustomNavigationPage)CurrentPage).GoBackToRootAsync();
        }
    }
}

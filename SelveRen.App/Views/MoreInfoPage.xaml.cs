/*
 * A Xamarin.Forms page whose content comes wholly from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreInfoPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent builds the XAML-defined controls; without it the page stays empty.
        /// </summary>
        public MoreInfoPage() => InitializeComponent();
    }
}

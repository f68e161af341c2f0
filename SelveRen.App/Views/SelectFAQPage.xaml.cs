/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectFAQPage : ContentPage
    {
        public SelectFAQPage()
        {
            // Builds the controls declared in the paired XAML; named elements are unset before
            // this.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOfficeLanguagePage
    {
        public SelectOfficeLanguagePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}

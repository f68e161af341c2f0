/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyIDCardPage
    {
        public MyIDCardPage()
        {
            // Builds the XAML-declared controls before anything uses them.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DependentsPage
    {
        public DependentsPage()
        {
            // Builds the controls declared in XAML; they are null until this runs.
            InitializeComponent();
        }
    }
}

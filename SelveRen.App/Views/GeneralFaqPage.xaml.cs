/*
 * Code-behind for a XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    public partial class GeneralFaqPage : Xamarin.Forms.ContentPage
    {
        public GeneralFaqPage()
        {
            InitializeComponent();
        }
    }
}

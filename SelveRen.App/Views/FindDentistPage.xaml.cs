/*
 * Code-behind for a content page whose XAML is compiled at build time, so loading that layout is
 * its only work.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SelveRen.App.Abstractions;
using SelveRen.App.Models;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindDentistPage : ContentPage
    {
        public FindDentistPage()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a content page with no logic beyond loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SelveRen.App.Abstractions;
using SelveRen.App.Models;

namespace SelveRen.App.Views
{
    public partial class ExtendedLaunchScreenPage : ContentPage
    {
        public ExtendedLaunchScreenPage()
        {
            InitializeComponent();
        }
    }
}

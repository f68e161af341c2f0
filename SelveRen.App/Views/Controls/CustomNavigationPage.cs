using System.Threading.Tasks;
using SelveRen.App.Core.ViewModels;
using Xamarin.Forms;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// The navigation page of each tab; leaving a tab takes it back to its first page.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {
        }

        public CustomNavigationPage(Page root) : base(root)
        {
        }

        public Task GoBackToRootAsync() =>
            (BindingContext as CustomNavigationPageViewModel)?.GoBackToRootAsync(null) ?? Task.CompletedTask;
    }
}

/*
 * Launch page view model that sends the user straight on to the non-secured main tabbed page when
 * navigated to. The leading slash makes it an absolute navigation that replaces the stack.
 */
using Prism.Navigation;
using Prism.Services;
using SelveRen.App.Core.Util;

namespace SelveRen.App.Core.ViewModels
{
    public class ExtendedLaunchScreenPageViewModel : ViewModelBase
    {
        public ExtendedLaunchScreenPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await NavigationService.NavigateAsync($"/{Routes.NonSecuredMainTabbedPage}");
        }
    }
}

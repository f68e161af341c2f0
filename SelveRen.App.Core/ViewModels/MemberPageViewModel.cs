/*
 * Fetches the member's utilization counters when the page is initialized, shows them through
 * UtilizationItems, and opens a detail page for a tapped counter. Busy state brackets the fetch,
 * and the navigation command refuses to run while busy, so taps during loading are ignored.
 */
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The member's own utilization counters, the first tab of the utilization page.
    /// </summary>
    public class MemberPageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private IEnumerable<UtilizationCounter> _utilizationItems;

        public MemberPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialog,
            IApiManagerService apiManagerService)
            : base(navigationService, pageDialog)
        {
            Title = "Member";
            _apiManagerService = apiManagerService;
            // The lambda starts the async work without awaiting it, so the command returns before
            // navigation finishes.
            NavigateToUtilizationDetailPageCommand = new Command<UtilizationCounter>((UtilizationCounter utilizationItem) => ExecuteNavigateToUtilizationDetailPageCommandAsync(utilizationItem).ConfigureAwait(false));
        }

        public ICommand NavigateToUtilizationDetailPageCommand { get; }

        public IEnumerable<UtilizationCounter> UtilizationItems
        {
            get => _utilizationItems;
            set => SetProperty(ref _utilizationItems, value);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                // IsBusy is set before the request so the navigation guard below rejects taps
                // until the counters arrive.
                await SetIsBusy(true).ConfigureAwait(false);
                var utilizationItems = await _apiManagerService.GetMemberUtilizationAsync().ConfigureAwait(false);
                // A throw from the fetch skips this line, so whether busy is reset after a failure
                // depends on HandleException.
                await SetIsBusy(false).ConfigureAwait(false);
                // The assignment notifies bound views, so it runs on the main thread after the
                // ConfigureAwait(false) awaits.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => UtilizationItems = utilizationItems).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteNavigateToUtilizationDetailPageCommandAsync(UtilizationCounter utilizationItem)
        {
            // Ignores a null selection and any tap made while the counters are still loading.
            if (utilizationItem == null || IsBusy)
            {
                return;
            }

            var parameters = new NavigationParameters
            {
                { "utilizationItem", utilizationItem },
            };
            // Prism navigation touches pages, so it runs on the UI thread; the counter travels
            // under the key "utilizationItem".
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.UtilizationDetailItemPage, parameters).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
    }
}

/*
 * Loads each covered dependent's utilization counters once, groups them by dependent for a grouped
 * list, and opens a detail page when a counter is tapped. InitializeAsync starts
 * InitializeDataAsync a single time, which calls GetDependentUtilizationAsync for the service data
 * and then publishes DependentsItems on the main thread. IsBusy is shared by the load and the tap
 * command, so taps made while the load is still waiting on the service are dropped.
 */
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Helpers;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Exceptions;

namespace SelveRen.App.Core.ViewModels
{
    public class DependentsPageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;

        /// <summary>
        /// Stays null until a load succeeds, so a failed first load leaves the bound list empty.
        /// </summary>
        private ObservableRangeCollection<Grouping<string, UtilizationCounter>> _dependentsItems;

        public DependentsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialog,
            IApiManagerService apiManagerService)
            : base(navigationService, pageDialog)
        {
            Title = "Dependents";

            _apiManagerService = apiManagerService;

            // The tapped counter is passed straight to the navigation method, which ignores a null
            // item.
            NavigateToUtilizationDetailPageCommand = new Command<UtilizationCounter>((UtilizationCounter utilizationItem) => ExecuteNavigateToUtilizationDetailPageCommandAsync(utilizationItem).ConfigureAwait(false));
        }

        public ICommand NavigateToUtilizationDetailPageCommand { get; }

        public ObservableRangeCollection<Grouping<string, UtilizationCounter>> DependentsItems
        {
            get => _dependentsItems;
            set => SetProperty(ref _dependentsItems, value);
        }

        /// <summary>
        /// Holds the single load task so callers can await the first load. Load errors are caught
        /// inside InitializeDataAsync and shown as alerts.
        /// </summary>
        public Task Initialized { get; private set; }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            // Only the first initialization loads data. A later call keeps the existing task and
            // list.
            if (Initialized is null)
            {
                Initialized = InitializeDataAsync();
            }
        }

        /// <summary>
        /// Opens the detail page for one tapped counter.
        /// </summary>
        private async Task ExecuteNavigateToUtilizationDetailPageCommandAsync(UtilizationCounter utilizationItem)
        {
            if (utilizationItem != null)
            {
                // Taps while busy are dropped, so a double tap cannot push the detail page twice.
                // Busy is cleared only after navigation completes.
                if (IsBusy)
                    return;

                await SetIsBusy(true);

                // The detail page receives the tapped counter under the key utilizationItem.
                var parameters = new NavigationParameters
                {
                    { "utilizationItem", utilizationItem },
                };

                // Navigation is marshalled to the main thread because this method may resume on a
                // background thread after the earlier awaits.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await NavigationService.NavigateAsync(Routes.UtilizationDetailItemPage, parameters).ConfigureAwait(false);
                }).ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Fetches and publishes the grouped counters, turning a no-coverage result into a
        /// dedicated alert.
        /// </summary>
        private async Task InitializeDataAsync()
        {
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                IEnumerable<Grouping<string, UtilizationCounter>> dependentUtilizations = await GetDependentUtilizationAsync().ConfigureAwait(false);
                // Busy is cleared before the list is published on the main thread.
                await SetIsBusy(false).ConfigureAwait(false);

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    // The whole collection is replaced rather than filled in place, so a single
                    // property change refreshes the list.
                    DependentsItems = new ObservableRangeCollection<Grouping<string, UtilizationCounter>>(dependentUtilizations);
                }).ConfigureAwait(false);
            }
            catch (NoCoverageException)
            {
                // Having no coverage is reported as its own alert rather than through
                // HandleException. DependentsItems keeps its previous value.
                await SetIsBusy(false).ConfigureAwait(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await PageDialogService.DisplayAlertAsync("No Coverage", "You don't have any coverages", "OK").ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task<IEnumerable<Grouping<string, UtilizationCounter>>> GetDependentUtilizationAsync()
        {
            IEnumerable<DependentUtilizationData> dependentUtilizationData = await _apiManagerService.GetDependentsUtilizationAsync().ConfigureAwait(false);

            // There is one group per dependent, keyed by full name, so two dependents with the
            // same name appear as two separate groups.
            return dependentUtilizationData.Select(x => new Grouping<string, UtilizationCounter>(x.Dependent.FullName, x.UtilizationCounters));
        }
    }
}

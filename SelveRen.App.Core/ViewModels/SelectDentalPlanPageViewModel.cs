/*
 * Loads the dental plans once and keeps them in DentalPlans. A filtered view is recomputed from
 * the current search text whenever either value changes. Tapping a plan goes back to the previous
 * page, passing the plan as the "dentalPlan" navigation parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Lists the dental plans, filtered by the search text; a tap goes back with the plan.
    /// </summary>
    public class SelectDentalPlanPageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private IEnumerable<DentalPlan> _dentalPlans;
        private string _searchText;

        public SelectDentalPlanPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiManagerService apiManagerService)
            : base(navigationService, pageDialogService)
        {
            Title = "Select Dental Plan";
            _apiManagerService = apiManagerService;
            // The task is discarded, so the command returns at once.
            NavigateToFindADentistPageCommand = new Command<DentalPlan>((plan) => ExecuteNavigateToFindADentistPageCommand(plan).ConfigureAwait(false));
        }

        public ICommand NavigateToFindADentistPageCommand { get; }

        public IEnumerable<DentalPlan> DentalPlans
        {
            get => _dentalPlans;
            set
            {
                if (SetProperty(ref _dentalPlans, value))
                {
                    RaisePropertyChanged(nameof(FilteredDentalPlans));
                }
            }
        }

        /// <summary>
        /// Recomputed on every read as a case-insensitive substring match of the plan name against
        /// the search text, so "den" keeps "Dental Plus" and "Family Dental". A null or empty
        /// search becomes "", which every name contains, so all plans show. While DentalPlans is
        /// null, this is null too.
        /// </summary>
        public IEnumerable<DentalPlan> FilteredDentalPlans =>
            DentalPlans?.Where(p => p.Name.ToLowerInvariant().Contains(SearchText?.ToLowerInvariant() ?? "")).ToList();

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Re-raising FilteredDentalPlans here and in the DentalPlans setter is what
                // refreshes the list, since the filtered property has no backing field.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(FilteredDentalPlans));
                }
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                var plans = await _apiManagerService.GetDentalPlansAsync().ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(false);
                // Plans are assigned on the main thread, which raises DentalPlans and
                // FilteredDentalPlans there.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => DentalPlans = plans).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteNavigateToFindADentistPageCommand(DentalPlan plan)
        {
            // A null plan does nothing.
            if (plan != null)
            {
                var parameters = new NavigationParameters { { "dentalPlan", plan } };
                // GoBackAsync hands the plan to the page that opened this one, which reads it
                // under the "dentalPlan" key.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await NavigationService.GoBackAsync(parameters).ConfigureAwait(false)).ConfigureAwait(false);
            }
        }
    }
}

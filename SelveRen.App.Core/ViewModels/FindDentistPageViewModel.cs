/*
 * Base model for the Find a Dentist page; it creates and owns a FindDentistFilterViewModel and
 * connects it to the page. The filter's SearchCommand is routed to the abstract
 * ExecuteNavigateToDentistPageAsync, which each flow implements, and its PickPlanCommand opens
 * plan selection only while IsPlanEnabled is true. Picker choices come back through OnNavigatedTo.
 * One-time setup loads the filter lists, picks defaults, fetches the group id for signed-in users
 * and finally loads the PCP info.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public abstract class FindDentistPageViewModel : ViewModelBase
    {
        readonly IAuthenticationService _authenticationService;
        readonly IApiManagerService _apiManagerService;
        readonly IUserContext _userContext;

        bool _isPlanEnabled = false;

        FindDentistFilter _filter;
        IEnumerable<string> _distance;
        IEnumerable<PickerPopupItem> _specialistTypes;
        System.Collections.ObjectModel.ObservableCollection<DentalPlan> _dentalPlans;
        FindDentistFilterViewModel _filterVM;

        public FindDentistPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IAuthenticationService authenticationService, IApiManagerService apiManagerService, IPermissions permissions, IUserContext userContext)
            : base(navigationService, pageDialogService)
            {
            Title = "Find a Dentist";

            _authenticationService = authenticationService;
            _apiManagerService = apiManagerService;
            _userContext = userContext;

            // The filter model receives the same services as this page. PickPlanCommand's
            // CanExecute reads IsPlanEnabled, which Initialize sets to true only for
            // unauthenticated users.
            FilterVM = new FindDentistFilterViewModel(navigationService, pageDialogService, apiManagerService, authenticationService, permissions, userContext)
            {
                SearchCommand = new Command<FindDentistFilter>((filter) => ExecuteNavigateToDentistPageAsync(filter)),
                PickPlanCommand = new DelegateCommand(() => ExecutePickPlanAsync(), () => IsPlanEnabled)
            };
        }

        public FindDentistFilterViewModel FilterVM
        {
            get => _filterVM;
            set => SetProperty(ref _filterVM, value);
        }

        public bool IsPlanEnabled
        {
            get => _isPlanEnabled;
            set => SetProperty(ref _isPlanEnabled, value);
        }

        public Task Initialized { get; private set; }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Picker results arrive under these keys. A null value is ignored, so the previous
            // selection stays in place.
            if (parameters.ContainsKey("dentalPlan"))
            {
                var dentalPlan = parameters.GetValue<DentalPlan>("dentalPlan");
                if (dentalPlan != null)
                {
                    FilterVM.DentalPlan.Value = dentalPlan;
                }
            }

            if (parameters.ContainsKey("officeLanguage"))
            {
                var language = parameters.GetValue<LanguageItem>("officeLanguage");

                if (language != null)
                {
                    FilterVM.OfficeLanguage = language;
                }
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);

            // Storing the Task makes Initialize run only once per page model, even if
            // InitializeAsync is called again, and lets callers await Initialized.
            if (Initialized == null)
            {
                Initialized = Initialize();
            }
        }

        async Task ExecutePickPlanAsync()
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.SelectDentalPlansPage).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        async Task Initialize()
        {
            await FilterVM.InitializeAsync().ConfigureAwait(false);

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                // Defaults are the first item of each list, or null when a list is empty;
                // FilterVM.InitializeAsync has filled both lists by this point.
                FilterVM.Distance = FilterVM.DistanceList.FirstOrDefault();
                FilterVM.SpecialistType = FilterVM.SpecialistTypes.FirstOrDefault();

                if (_authenticationService.IsAuthenticated)
                {
                    try
                    {
                        // GetGroupIdAsync is awaited inside the main-thread callback. On failure
                        // the error is reported and GroupId stays unset, so later filters carry
                        // null.
                        FilterVM.GroupId = await _apiManagerService.GetGroupIdAsync().ConfigureAwait(false);
                    }
                    catch (System.Exception e)
                    {
                        await HandleException(e).ConfigureAwait(false);
                    }
                }
                else
                {
                    IsPlanEnabled = true;
                }
            })
            .ConfigureAwait(false);

            // PCP info is loaded last, only after the main-thread setup block has finished.
            await FilterVM.InitializePCPAsync().ConfigureAwait(false);
        }
       
        public abstract Task ExecuteNavigateToDentistPageAsync(FindDentistFilter filter);

    }
}

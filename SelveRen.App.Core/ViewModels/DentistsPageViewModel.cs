/*
 * Base view model for a dentist search results page. It takes a filter from navigation parameters,
 * runs a provider search through the API service, maps each result to a Dentist and publishes the
 * list with a no-results flag. The constructor creates an embedded filter view model and wires its
 * commands back to this instance. Its search command re-runs the search and closes all popups, and
 * its plan command opens the plan picker only for users who are not authenticated. Derived classes
 * supply navigation to dentist details and to the office transfer finish page.
 */
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Prism.Commands;
using System;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using SelveRen.App.Models.Service;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using Location = SelveRen.App.Models.Location;

namespace SelveRen.App.Core.ViewModels
{
    public abstract class DentistsPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IApiService _apiService;
        private readonly IApiManagerService _apiManagerService;
        private readonly IContactUsService _contactUsService;
        private readonly IUserContext _userContext;

        private ObservableCollection<Dentist> _dentists;
        private FindDentistFilterViewModel _filterVM;
        /// <summary>
        /// Holds the JSON of the last filter run from the search command, so an unchanged filter is
        /// not searched again.
        /// </summary>
        private string _executedFilter;
        private bool _showNoResults;
        private bool _isFindDentistFlow = true;

        public DentistsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IAuthenticationService authenticationService,
            IApiService apiService,
            IApiManagerService apiManagerService,
            IPermissions permissions,
            IContactUsService contactUsService,
            IUserContext userContext)
            : base(navigationService, pageDialogService)
        {
            Title = "Dentists";

            _authenticationService = authenticationService;
            _apiService = apiService;
            _apiManagerService = apiManagerService;
            _contactUsService = contactUsService;
            _userContext = userContext;
            // The filter view model is built with this page's services. Its SearchCommand and
            // PickPlanCommand are set here so that actions in the filter popup run on this
            // instance. PickPlanCommand can execute only while the user is not authenticated.
            FilterVM = new FindDentistFilterViewModel(navigationService, pageDialogService, apiManagerService, authenticationService, permissions, userContext)
            {
                SearchCommand = new Command<FindDentistFilter>(async (FindDentistFilter filter) => await ExecuteSearchCommandAsync(filter).ConfigureAwait(false)),
                PickPlanCommand = new Command(async () => await ExecutePickPlanCommandAsync().ConfigureAwait(false), () => !_authenticationService.IsAuthenticated),
            };
            // These handlers start the async method and return without awaiting the task it gives
            // back.
            CallDentistCommand = new DelegateCommand<Dentist>((Dentist dentist) => ExecuteCallDentistCommandAsync(dentist).ConfigureAwait(false));
            NavigateToDentistDetailsPageCommand = new DelegateCommand<Dentist>((Dentist dentist) => ExecuteNavigateToDentistDetailsPageCommandAsync(dentist).ConfigureAwait(false));
            NavigateToFinishOfficeTransferPageCommand = new Command<Dentist>((Dentist dentist) => ExecuteNavigateToFinishOfficeTransferPageCommandAsync(dentist).ConfigureAwait(false));
            CloseFindDentistFilterPageCommand = new Command(async () => await ExecuteCloseFindDentistFilterPageCommandAsync().ConfigureAwait(false));
        }

        public ICommand CloseFindDentistFilterPageCommand { get; }

        public DelegateCommand<Dentist> CallDentistCommand { get; }
        public DelegateCommand<Dentist> NavigateToDentistDetailsPageCommand { get; }
        public Command<Dentist> NavigateToFinishOfficeTransferPageCommand { get; }

        public FindDentistFilterViewModel FilterVM
        {
            get => _filterVM;
            set => SetProperty(ref _filterVM, value);
        }

        public ObservableCollection<Dentist> Dentists
        {
            get => _dentists;
            set => SetProperty(ref _dentists, value);
        }

        public bool ShowNoResults
        {
            get => _showNoResults;
            set => SetProperty(ref _showNoResults, value);
        }

        public bool IsFindDentistFlow
        {
            get => _isFindDentistFlow;
            set => SetProperty(ref _isFindDentistFlow, value);
        }

        /// <summary>
        /// Holds the search task started from OnNavigatedTo, so callers can await the first
        /// results. It stays null until a "filter" parameter arrives.
        /// </summary>
        public Task Initialized { get; private set; }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Each parameter key is handled on its own. A "filter" parameter initializes the
            // filter view model, copies the filter and its office language into it and starts the
            // first search. The two Initialize calls are not awaited, so they run alongside that
            // search.
            if (parameters.ContainsKey("filter"))
            {
                FilterVM.InitializeAsync();
                FilterVM.InitializePCPAsync();

                var filter = parameters.GetValue<FindDentistFilter>("filter");
                FilterVM.SetFilter(filter);
                FilterVM.OfficeLanguage = filter?.OfficeLanguage;
                Initialized = SearchDentistsAsync(filter);
            }

            // A dentalPlan or officeLanguage parameter only updates the filter view model and does
            // not start a search.
            if (parameters.ContainsKey("dentalPlan"))
            {
                var plan = parameters.GetValue<DentalPlan>("dentalPlan");
                FilterVM.DentalPlan.Value = plan;
            }

            if (parameters.ContainsKey("officeLanguage"))
            {
                var officeLanguage = parameters.GetValue<LanguageItem>("officeLanguage");
                FilterVM.OfficeLanguage = officeLanguage;
            }
        }

        public abstract Task ExecuteNavigateToFinishOfficeTransferPageCommandAsync(Dentist dentist);

        public abstract Task ExecuteNavigateToDentistDetailsPageCommandAsync(Dentist dentist);

        private async Task ExecuteCloseFindDentistFilterPageCommandAsync()
        {
           await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// A null filter skips the search but still closes the popups. Otherwise the filter is
        /// serialized and compared with _executedFilter. For example, pressing search again with
        /// identical settings produces the same JSON, so the popups close and the current list
        /// stays as it is.
        /// </summary>
        private async Task ExecuteSearchCommandAsync(FindDentistFilter filter)
        {
            if (filter != null)
            {
                string serializedFilter = JsonConvert.SerializeObject(filter);
                if (serializedFilter != _executedFilter)
                {
                    _executedFilter = serializedFilter;
                    SearchDentistsAsync(filter);
                }
            }

            // The popups are popped on the main thread, without animation, after any search has
            // been started.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await PopupNavigation.PopAllAsync(false).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// SetIsBusy brackets only the API call. The results are then converted and assigned on the
        /// main thread, and ShowNoResults becomes true when the new list is empty. On any exception
        /// ShowNoResults is set to true, Dentists keeps its previous value, and HandleException
        /// receives the error.
        /// </summary>
        private async Task SearchDentistsAsync(FindDentistFilter filter)
        {
            try
            {
                SetIsBusy(true);

                // The conversion to provider search parameters also receives whether the user is
                // currently authenticated.
                var searchResults = await _apiService
                    .SearchProvidersAsync(FindDentistFilterExtension.ToProviderSearchParams(filter, _authenticationService.IsAuthenticated))
                    .ConfigureAwait(false);
                SetIsBusy(false);

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    Dentists = new ObservableCollection<Dentist>(CreateDentists(searchResults));
                    ShowNoResults = Dentists.Count == 0;
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowNoResults = true;
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Navigation to the plan selection page is dispatched to the main thread, and this method
        /// returns without waiting for it to finish.
        /// </summary>
        private async Task ExecutePickPlanCommandAsync()
        {
            Device.BeginInvokeOnMainThread(() =>
                NavigationService.NavigateAsync(Routes.SelectDentalPlansPage)
            );
        }

        /// <summary>
        /// A null dentist or one with no phone number does nothing. A FeatureNotSupportedException
        /// shows an alert that the dialer is not supported. Every other exception, including
        /// ArgumentNullException, goes to HandleException.
        /// </summary>
        private async Task ExecuteCallDentistCommandAsync(Dentist dentist)
        {
            if (dentist?.PhoneNumber != null)
            {
                try
                {
                    await _contactUsService.MakePhoneCall(dentist.PhoneNumber).ConfigureAwait(false);
                }
                catch (ArgumentNullException anEx)
                {
                    await HandleException(anEx).ConfigureAwait(false);
                }
                catch (FeatureNotSupportedException)
                {
                    await PageDialogService.DisplayAlertAsync("Error", "Phone Dialer is not supported on this device.", "OK");
                }
                catch (Exception ex)
                {
                    await HandleException(ex).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps each search result one-to-one to a Dentist. Select is lazy, so the mapping runs
        /// when the ObservableCollection constructor enumerates it. OfficeName fills both
        /// OfficeName and CenterName, and Distance is narrowed to float from the result's nullable
        /// value.
        /// </summary>
        private IEnumerable<Dentist> CreateDentists(IEnumerable<ProviderSearchResult> providerSearchResults)
        {
            return providerSearchResults.Select(p =>
            {
                return new Dentist
                {
                    FirstName = p.FirstName,
                    LastName = p.LastName,
                    OfficeName = p.OfficeName,
                    OfficeAddress1 = p.OfficeAddress1,
                    OfficeCity = p.OfficeCity,
                    OfficeState = p.OfficeState,
                    Distance = (float)p.Distance.Value,
                    PhoneNumber = p.ContactPhone,
                    CenterName = p.OfficeName,
                    Position = new Location { Latitude = 25.848401, Longitude = -80.306929 },
                    OfficeId = p.OfficeId,
                    ProviderId = p.ProviderId,
                    ContractId = p.ContractId
                };
            });
        }
    }
}

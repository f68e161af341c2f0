/*
 * Collects the search criteria for finding a dentist, validates them and hands a filled
 * FindDentistFilter to whatever SearchCommand the owning page supplies. A search first runs the
 * required-field rules, then either takes a ZIP-shaped location as typed or geocodes free text
 * through the API service and checks the result before the filter is built. The current-location
 * command asks for permission, reads the device position, reverse-geocodes it and writes the first
 * postal code it finds into Location. InitializeAsync loads the distance and specialist lists and
 * InitializePCPAsync shows the member's primary care provider; bound properties are written on the
 * main thread, and SetFilter restores a previously built filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Helpers;
using SelveRen.App.Core.Util;
using SelveRen.App.Core.Validation;
using SelveRen.App.Core.Validation.Rules;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;

namespace SelveRen.App.Core.ViewModels
{
    public class FindDentistFilterViewModel : ViewModelBase
    {
        readonly IApiManagerService _apiManagerService;
        readonly IAuthenticationService _authenticationService;
        readonly IPermissions _permissions;
        readonly IUserContext _userContext;

        ICommand _searchCommand;
        bool _isCurrentLocationBusy;

        bool _isCurrentLocationVisible = true;
        bool _clearOfficeLanguage = false;
        FindDentistFilter _filter;

        ICommand _pickPlanCommand;
        ICommand _clearLanguageCommand;
        ICommand _pickOfficeLanguageCommand;
        ICommand _navigateToAssignedProvidersPageCommand;
        Validatable<DentalPlan> _dentalPlan;
        Validatable<string> _location;
        PickerPopupItem _distance;
        IEnumerable<PickerPopupItem> _distanceList;
        bool _acceptingNewPatients;
        PickerPopupItem _specialistType;
        IEnumerable<PickerPopupItem> _specialistTypes;
        bool _isPCPInfoVisible = false;
        string _pcpInfo;
        string _dentistLastName;
        LanguageItem _officeLanguage;
        string _officeName;
        string _npi;
        string _license;
        bool _isSpecialistVerbiageVisible = false; 
        bool _isBenefitPlanVisible = true;
        bool _isFindDentistFlow = true;

        /// <summary>
        /// Computed from SpecialistType on every read: false when no specialist type is selected,
        /// when its value is null, or when its value is "50". The SpecialistType setter raises the
        /// change notification for this property.
        /// </summary>
        public bool IsSpecialistVerbiageVisible =>  !(SpecialistType?.Value == null || SpecialistType?.Value == "50");
            

       
        /// <summary>
        /// True once a language is chosen; the OfficeLanguage setter raises its change so bindings
        /// tied to clearing the language refresh.
        /// </summary>
        public bool ClearLanguageExecution => OfficeLanguage != null;

        LocationPredictor _locationPredictor;

        public FindDentistFilterViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiManagerService apiManagerService, IAuthenticationService authenticationService, IPermissions permissions, IUserContext userContext) : base(navigationService, pageDialogService)
        {
            _apiManagerService = apiManagerService;
            _authenticationService = authenticationService;
            _permissions = permissions;
            _userContext = userContext;

            LocationPredictor = new LocationPredictor(_apiManagerService);

            // The lambda discards the returned Task, so the command returns while the location
            // lookup is still running. Errors are caught inside ExecuteUseCurrentLocationAsync.
            UseCurrentLocationCommand = new Command(() => ExecuteUseCurrentLocationAsync());

            InternalSearchCommand = new Command(() => ExecuteSearchCommandAsync());

            // Both fields get a required rule here, but ValidateAll decides whether the plan
            // result counts.
            DentalPlan = new Validatable<DentalPlan>();
            DentalPlan.AddRule(new RequiredValidationRule<DentalPlan> { ValidationMessage = "Dental Plan is required" });

            Location = new Validatable<string>();
            Location.AddRule(new RequiredValidationRule<string> { ValidationMessage = "Location is required" });

            // The accepting-new-patients filter starts switched on.
            AcceptingNewPatients = true;

            PickOfficeLanguageCommand = new Command(() => ExecutePickOfficeLanguageAsync());
            ClearLanguageCommand = new Command(() => ExecuteClearLanguageCommand());

            NavigateToAssignedProvidersPageCommand = new Command(async () => await ExecuteNavigateToAssignedProvidersPageCommandAsync().ConfigureAwait(false));
        }

        public ICommand UseCurrentLocationCommand { get; }

        public ICommand ClearLanguageCommand
        {
            get => _clearLanguageCommand;
            set
            {
                if (SetProperty(ref _clearLanguageCommand, value))
                    RaisePropertyChanged(nameof(OfficeLanguage));
            }
        }

        public bool IsFindDentistFlow
        {
            get => _isFindDentistFlow;
            set => SetProperty(ref _isFindDentistFlow, value);
        }

        public bool IsPCPInfoVisible
        {
            get => _isPCPInfoVisible;
            set => SetProperty(ref _isPCPInfoVisible, value);
        }

        public string PCPInfo
        {
            get => _pcpInfo;
            set => SetProperty(ref _pcpInfo, value);
        }

        public ICommand NavigateToAssignedProvidersPageCommand
        {
            get => _navigateToAssignedProvidersPageCommand;
            set => SetProperty(ref _navigateToAssignedProvidersPageCommand, value);
        }

        public ICommand PickOfficeLanguageCommand
        {
            get => _pickOfficeLanguageCommand;
            set => SetProperty(ref _pickOfficeLanguageCommand, value);
        }

        public ICommand PickPlanCommand
        {
            get => _pickPlanCommand;
            set => SetProperty(ref _pickPlanCommand, value);
        }

        public Validatable<DentalPlan> DentalPlan
        {
            get => _dentalPlan;
            set => SetProperty(ref _dentalPlan, value);
        }

        public Validatable<string> Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public bool IsCurrentLocationBusy
        {
            get => _isCurrentLocationBusy;
            set => SetProperty(ref _isCurrentLocationBusy, value);
        }

        public PickerPopupItem Distance
        {
            get => _distance;
            set => SetProperty(ref _distance, value);
        }

        public IEnumerable<PickerPopupItem> DistanceList
        {
            get => _distanceList;
            set => SetProperty(ref _distanceList, value);
        }

        public bool AcceptingNewPatients
        {
            get => _acceptingNewPatients;
            set => SetProperty(ref _acceptingNewPatients, value);
        }

        public PickerPopupItem SpecialistType
        {
            get => _specialistType;
            set
            {
                if (SetProperty(ref _specialistType, value))
                    RaisePropertyChanged(nameof(IsSpecialistVerbiageVisible));
            }
        }


        public bool IsBenefitPlanVisible
        {
            get => _isBenefitPlanVisible;
            set => SetProperty(ref _isBenefitPlanVisible, value);
        }

        public IEnumerable<PickerPopupItem> SpecialistTypes
        {
            get => _specialistTypes;
            set => SetProperty(ref _specialistTypes, value);
        }

        public string DentistLastName
        {
            get => _dentistLastName;
            set => SetProperty(ref _dentistLastName, value);
        }

        public string OfficeName
        {
            get => _officeName;
            set => SetProperty(ref _officeName, value);
        }

        public string NPI
        {
            get => _npi;
            set => SetProperty(ref _npi, value);
        }

        public string License
        {
            get => _license;
            set => SetProperty(ref _license, value);
        }


        public LanguageItem OfficeLanguage
        {
            get => _officeLanguage;
            set
            {
                if (SetProperty(ref _officeLanguage, value))
                   RaisePropertyChanged(nameof(ClearLanguageExecution));
            }
        }

        public ICommand InternalSearchCommand { get; }
        public ICommand SearchCommand { get; set; }

        public Task Initialized { get; private set; }

        public string GroupId { get; set; }

        public LocationPredictor LocationPredictor
        {
            get => _locationPredictor;
            private set => SetProperty(ref _locationPredictor, value);
        }

        /// <summary>
        /// Benefit plan selection is shown only to unauthenticated users, which matches ValidateAll
        /// requiring a plan only in that case.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (_authenticationService.IsAuthenticated)
            {
                IsBenefitPlanVisible = false;
            }
            else
            {
                IsBenefitPlanVisible = true;
            }

            // Both lists are fetched synchronously. FindDentistPageViewModel.Initialize picks the
            // first item of each as the default right after this returns, so neither list may be
            // null.
            SpecialistTypes = _apiManagerService.GetSpecialistTypes();
            DistanceList = _apiManagerService.GetDistance();
        }

        /// <summary>
        /// PCP info is shown only for an authenticated user whose selected coverage has a non-empty
        /// provider name; a null anywhere along the coverage chain hides it. Every write happens on
        /// the main thread because the properties are bound.
        /// </summary>
        public async Task InitializePCPAsync()
        {
            if (_authenticationService.IsAuthenticated)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    var providerName = _userContext.SelectedMemberCoverage?.CurrentPcpInfo?.ProviderName;

                    if (!string.IsNullOrEmpty(providerName))
                    {
                        PCPInfo = providerName;
                        IsPCPInfoVisible = true;
                    }
                    else
                    {
                        IsPCPInfoVisible = false;
                    }
                }).ConfigureAwait(false);
            }
            else
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    IsPCPInfoVisible = false;
                }).ConfigureAwait(false);
            }
        }

        async Task ExecuteNavigateToAssignedProvidersPageCommandAsync()
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.AssignedProvidersPage).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Marshals the busy flag to the main thread so the indicator binding updates no matter
        /// which thread calls this.
        /// </summary>
        async Task SetIsCurrentLocationBusyAsync(bool isBusy)
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
            {
                IsCurrentLocationBusy = isBusy;
            }).ConfigureAwait(false);
        }
        async Task ExecuteUseCurrentLocationAsync()
        {
            try
            {
                // The whole flow runs inside a main-thread callback, starting with the permission
                // prompt shown through PageDialogService.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    var locationPermissionReason = "To get your current address we need permission to access your location.";
                    var grantedPermission = await _permissions.RequestLocationPermissionAsync(PageDialogService, locationPermissionReason, true).ConfigureAwait(false);
                    // A denied permission ends the flow quietly: no busy state is set and no alert
                    // is shown.
                    if (!grantedPermission)
                    {
                        return;
                    }
                    // Busy is set only after permission is granted and cleared right after the
                    // lookup, before the null check, so both the alert path and the success path
                    // leave it off.
                    await SetIsCurrentLocationBusyAsync(true).ConfigureAwait(false);
                    var currentLocation = await GetCurrentLocationAsync().ConfigureAwait(false);
                    await SetIsCurrentLocationBusyAsync(false).ConfigureAwait(false);
                    if (currentLocation == null)
                    {
                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await PageDialogService.DisplayAlertAsync("Location not found", "Could not get your location. Please enable locations.", "Close").ConfigureAwait(false);
                        }).ConfigureAwait(false);

                        return;
                    }

                    IEnumerable<Xamarin.Essentials.Placemark> addresses = await Geocoding.GetPlacemarksAsync(currentLocation).ConfigureAwait(false);
                    // Takes the first placemark that has a postal code; if none has one, Location
                    // keeps its current text. A five-digit postal code such as 12345 then matches
                    // the ZIP pattern at search time and skips API geocoding.
                    Xamarin.Essentials.Placemark address = addresses.FirstOrDefault(a => !string.IsNullOrEmpty(a.PostalCode));
                    if (address != null)
                    {
                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => Location.Value = address.PostalCode).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature not supported on device
                await SetIsCurrentLocationBusyAsync(false).ConfigureAwait(false);
                // The busy reset just above is needed because this exception can leave
                // GetCurrentLocationAsync between the two busy calls. The user sees this alert and
                // the exception still goes to HandleException.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await PageDialogService.DisplayAlertAsync("Location not supported", "Locations are not supported by this device", "OK").ConfigureAwait(false);
                }).ConfigureAwait(false);
                await HandleException(fnsEx).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Same reset for any other failure, such as a reverse-geocoding error, so the busy
                // indicator does not stay on.
                await SetIsCurrentLocationBusyAsync(false).ConfigureAwait(false);
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Waits up to 15 seconds for a fix. When location services are switched off, the result is
        /// null, which the caller turns into the "Location not found" alert. Any other exception,
        /// including FeatureNotSupportedException, reaches the caller's catch blocks.
        /// </summary>
        async Task<Location> GetCurrentLocationAsync()
        {
            try
            {
                var request = new GeolocationRequest
                {
                    Timeout = TimeSpan.FromSeconds(15)
                };
                return await Geolocation.GetLocationAsync(request).ConfigureAwait(false);
            }
            catch (FeatureNotEnabledException)
            {
                // Handle not enabled on device exception
                return null;
            }
        }

        async Task ExecutePickOfficeLanguageAsync()
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await NavigationService.NavigateAsync(Routes.SelectOfficeLanguagePage).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Setting null also turns ClearLanguageExecution false through the OfficeLanguage setter.
        /// </summary>
        async Task ExecuteClearLanguageCommand()
        {
            OfficeLanguage = null;
        }

        async Task ExecuteSearchCommandAsync()
        {
            // An invalid form stops the search here; Validate has already put the errors on the
            // fields.
            if (!ValidateAll())
            {
                return;
            }

            // Matches a US ZIP code: five digits, optionally followed by four more with or without
            // a hyphen, e.g. 12345, 12345-6789 or 123456789. Such input skips the API and is sent
            // as a placemark whose postal code and display text are both the raw input.
            if (Regex.IsMatch(Location.Value, @"(^\d{5}(-?\d{4})?$)"))
            {
                var placemark = new SelveRen.App.Models.Placemark { PostalCode = Location.Value, FormatedAddress = Location.Value };
                SearchCommand?.Execute(GetFilter(placemark));
            }
            else
            {
                try
                {
                    // Any other text, such as "Austin TX", is geocoded by the API. The result is
                    // checked before the field text is replaced or a search is issued.
                    var placemark = await _apiManagerService.GeocodeFromAddressAsync(Location.Value).ConfigureAwait(false);

                    var validLocation = await ValidateLocation(placemark).ConfigureAwait(false);
                    if (!validLocation)
                    {
                        return;
                    }

                    // The field is rewritten only after the check passes, so a rejected address
                    // stays as typed next to its error, while an accepted one shows the service's
                    // formatted address.
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                    {
                        Location.Value = placemark.FormatedAddress;
                    }).ConfigureAwait(false);

                    SearchCommand?.Execute(GetFilter(placemark));
                }
                catch (Exception e)
                {
                    // Geocoding failures are passed to HandleException, and no search is issued.
                    await HandleException(e).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Both Validate calls run before the results are combined, so each field shows its own
        /// errors; an &amp;&amp; chain would skip the plan check. The plan counts only for
        /// unauthenticated users: for example, a signed-in user with a location but no plan still
        /// passes.
        /// </summary>
        bool ValidateAll()
        {
            var locationIsValid = Location.Validate();
            var dentalPlanIsValid = DentalPlan.Validate();

            return _authenticationService.IsAuthenticated == false
                ? locationIsValid && dentalPlanIsValid
                : locationIsValid;
        }

        /// <summary>
        /// Second-stage check on the geocoded result, after the required rule has passed. A null
        /// result means the address was not recognised, and a result with neither postal code nor
        /// city is too vague. Messages are merged with Union, so repeating a failing search does
        /// not duplicate an error.
        /// </summary>
        async Task<bool> ValidateLocation(SelveRen.App.Models.Placemark placemark)
        {
            if (placemark == null)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    Location.IsValid = false;
                    Location.Errors = Location.Errors.Union(new[] { "Address is not valid" }).ToList();
                }).ConfigureAwait(false);

                return false;
            }

            if (string.IsNullOrEmpty(placemark.PostalCode) && string.IsNullOrEmpty(placemark.City))
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    Location.IsValid = false;
                    Location.Errors = Location.Errors.Union(new[] { "You need to enter at least city" }).ToList();
                }).ConfigureAwait(false);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Snapshots the current field values into a new filter. The placemark comes from the
        /// search path rather than from Location.Value, so it can hold geocoded details the text
        /// field lacks.
        /// </summary>
        FindDentistFilter GetFilter(SelveRen.App.Models.Placemark placemark)
        {
            return new FindDentistFilter
            {
                Plan = DentalPlan.Value,
                LocationPlacemark = placemark,
                Distance = Distance,
                AcceptingNewPatients = AcceptingNewPatients,
                DentistLastName = DentistLastName,
                SpecialistType = SpecialistType,
                OfficeName = OfficeName,
                NPI = NPI,
                License = License,
                OfficeLanguage = OfficeLanguage,
                GroupId = GroupId
            };
        }

        /// <summary>
        /// Inverse of GetFilter, used to restore a previous search. The filter and its
        /// LocationPlacemark must be non-null, and Location receives the formatted address rather
        /// than the postal code. Assigning SpecialistType and OfficeLanguage also raises their
        /// dependent properties.
        /// </summary>
        public void SetFilter(FindDentistFilter filter)
        {
            DentalPlan.Value = filter.Plan;
            Location.Value = filter.LocationPlacemark.FormatedAddress;
            Distance = filter.Distance;
            AcceptingNewPatients = filter.AcceptingNewPatients;
            DentistLastName = filter.DentistLastName;
            SpecialistType = filter.SpecialistType;
            OfficeName = filter.OfficeName;
            NPI = filter.NPI;
            License = filter.License;
            OfficeLanguage = filter.OfficeLanguage;
            GroupId = filter.GroupId;
        }
    }
}

/*
 * Backs a dentist details page. On navigation it takes either a dentist or an assigned provider,
 * fills the page from what that object carries, then asks the API manager for the office's
 * geocoded location and for the provider's full record. The full record is mapped into a
 * DentistDetails with weekly hours, ranked languages and contract data, plus a fixed list of
 * accessibility items. All of these bound properties are set on the main thread. The call and
 * directions commands stay disabled until a phone number or a location is present, and the
 * property setters re-query them when those values change; subclasses decide what the office
 * transfer command does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using SelveRen.App.Abstractions.Models;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Models;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Extensions;
using Xamarin.Forms;


namespace SelveRen.App.Core.ViewModels
{
    public abstract class DentistDetailsPageViewModel : ViewModelBase
    {
        private readonly IGetDirectionsService _getDirectionsService;
        private readonly IContactUsService _contactUsService;
        private readonly IApiService _apiService;
        private readonly IApiManagerService _apiManagerService;
        private readonly Command _callUsCommand;
        private readonly Command _getDirectionsCommand;
        /// <summary>
        /// One-slot gate used by MonitorActionAsync so that only one monitored action runs at a
        /// time.
        /// </summary>
        private readonly SemaphoreSlim _isExecutingLock;

        private Dentist _dentist;
        private DentistDetails _dentistDetails;
        private Location _location;
        private bool _moreInfoLoaded;
        private IEnumerable<HandicapAccesibilitiesItem> _handicapAccesibilities;

        /// <summary>
        /// Starts true; nothing in this class changes it, so only bindings or subclasses can switch
        /// it off.
        /// </summary>
        private bool _isFindDentistFlow = true;

        /// <summary>
        /// Each flow's subclass decides what office transfer navigation means;
        /// NavigateToOfficeTransferCommand just forwards its parameter here.
        /// </summary>
        public abstract Task ExecuteNavigateToFinishOfficeTransferCommandAsync(DentistDetails dentist);

        public DentistDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IGetDirectionsService getDirectionsService, IContactUsService contactUsService, IApiService apiService, IApiManagerService apiManagerService) : base(navigationService, pageDialogService)
        {
            Title = "Dentist Details";
            // Initial count 1: the first WaitAsync succeeds and later callers see CurrentCount 0
            // until Release.
            _isExecutingLock = new SemaphoreSlim(1);
            // Can-execute is re-evaluated only when ChangeCanExecute is raised, which the
            // DentistDetails setter does, so the button enables once a non-empty phone number
            // arrives.
            _callUsCommand = new Command(async () => await ExecuteCallUsAsync().ConfigureAwait(false), () => !string.IsNullOrEmpty(DentistDetails?.PhoneNumber));
            // Enabled only after FetchLocationAsync has produced a location; the Location setter
            // raises ChangeCanExecute for it.
            _getDirectionsCommand = new Command(async () => await ExecuteGetDirectionsAsync().ConfigureAwait(false), () => Location != null);
            NavigateToOfficeTransferCommand = new Command<DentistDetails>((dentistDetails) => ExecuteNavigateToFinishOfficeTransferCommandAsync(dentistDetails));
            _getDirectionsService = getDirectionsService;
            _contactUsService = contactUsService;
            _apiService = apiService;
            _apiManagerService = apiManagerService;
            _moreInfoLoaded = false;
        }

        public ICommand CallUsCommand => _callUsCommand;

        public ICommand GetDirectionsCommand => _getDirectionsCommand;

        public Command<DentistDetails> NavigateToOfficeTransferCommand { get; }

        public Task Initialized { get; private set; }

        public override string ScreenId => "Dentist Details";

        public DentistDetails DentistDetails
        {
            get => _dentistDetails;
            set
            {
                // SetProperty returns false when the same reference is assigned, so the command is
                // re-queried only on a real change.
                if(SetProperty(ref _dentistDetails, value))
                {
                    _callUsCommand.ChangeCanExecute();
                }
            }
        }

        public Location Location
        {
            get => _location;
            set
            {
                if(SetProperty(ref _location, value))
                {
                    _getDirectionsCommand.ChangeCanExecute();
                }
            }
        }

        public IEnumerable<HandicapAccesibilitiesItem> HandicapAccesibilities
        {
            get => _handicapAccesibilities;
            set => SetProperty(ref _handicapAccesibilities, value);
        }

        public bool MoreInfoLoaded
        {
            get => _moreInfoLoaded;
            set => SetProperty(ref _moreInfoLoaded, value);
        }

        public bool IsFindDentistFlow
        {
            get => _isFindDentistFlow;
            set => SetProperty(ref _isFindDentistFlow, value);
        }

        /// <summary>
        /// A "dentist" parameter is checked first; "assignedProvider" is used only when no dentist
        /// was passed, and with neither nothing is loaded.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);


            if(parameters != null && parameters.TryGetValue("dentist", out Dentist dentist))
            {
                // Shows the list item's name and contact data right away. The API record fetched
                // below replaces these values, including the title.
                _dentist = dentist;
                Title = dentist.FullName;
                DentistDetails = MapDentistDetails(dentist);

                // Location is fetched before the full record in this branch because the address is
                // already known from the list item.
                await FetchLocationAsync(DentistDetails.OfficeAddress1, DentistDetails.OfficeCity, DentistDetails.OfficeState).ConfigureAwait(true);

                await InitializeAsync(dentist.OfficeId, dentist.ProviderId, dentist.ContractId.ToString()).ConfigureAwait(true);
            }
            else if (parameters != null && parameters.TryGetValue("assignedProvider", out AssignedProvider assignedProvider))
            {
                Title = assignedProvider.ProviderName;

                // Unlike the dentist branch, nothing is shown before the API record arrives. The
                // location is fetched afterwards, from the assigned provider's own address fields.
                await InitializeAsync(assignedProvider.OfficeId, assignedProvider.ProviderId, assignedProvider.ContractId).ConfigureAwait(false);

                await FetchLocationAsync(assignedProvider.OfficeAddress1, assignedProvider.OfficeCity, assignedProvider.OfficeState).ConfigureAwait(false);
            }
        }

        private async Task FetchLocationAsync(string officeAddress1, string officeCity, string officeState)
        {
            try
            {
                string[] parts = new [] { officeAddress1, officeCity, officeState };
                // Empty or null parts are dropped before joining, e.g. "12 Main St", null, "TX"
                // gives "12 Main St,TX" with no blank segment.
                string fullAddress = string.Join(",", parts.Where(p => !string.IsNullOrEmpty(p)));

                var location = await _apiManagerService.GetLocationAsync(fullAddress).ConfigureAwait(false);

                // Set on the main thread because the Location setter raises ChangeCanExecute on a
                // bound command.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => Location = location).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // On failure Location stays as it was (null on first load), so the directions
                // command remains disabled.
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Fetches the provider record for this office and contract. It builds the details and
        /// accessibility list off the UI thread, then publishes them together on the main thread.
        /// </summary>
        private async Task InitializeAsync(string officeId, string providerId, string contractId)
        {
            try
            {
                var dentistDetailsDTO = await _apiManagerService.GetProviderAsync(providerId, officeId, contractId).ConfigureAwait(false);

                var details = MapDentistDetailsDTO(dentistDetailsDTO, officeId);
                var handicapAccesibilities = CreateHandicapAccesibilities(dentistDetailsDTO, officeId);

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    DentistDetails = details;
                    HandicapAccesibilities = handicapAccesibilities;
                    Title = details.FullName;
                    // Set only after a successful fetch and mapping; any failure skips this block,
                    // so MoreInfoLoaded stays false.
                    MoreInfoLoaded = true;
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exceptions from the fetch, from the mapping (e.g. an hour string DateTime.Parse
                // rejects) or from the UI update all end up here.
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteCallUsAsync()
        {
            try
            {
                // Uses the current DentistDetails phone number, which is the API office's contact
                // phone once InitializeAsync has finished.
                await _contactUsService.MakePhoneCall(DentistDetails.PhoneNumber).ConfigureAwait(false);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await PageDialogService.DisplayAlertAsync("Error", "Phone Dialer is not supported on this device", "OK").ConfigureAwait(false)).ConfigureAwait(false);
            }
        }

        private async Task ExecuteGetDirectionsAsync()
        {
            try
            {
                // Synchronous call; the try block has no await, so the alert below is the only
                // asynchronous step.
                _getDirectionsService.GetDirections(Location);
            }
            catch (NotSupportedException)
            {
                await PageDialogService.DisplayAlertAsync("Error", "There is no installed application to handle get directions request.", "OK");
            }
        }

        /// <summary>
        /// Builds one display string per weekday. A day with an empty start time reads "Closed".
        /// Otherwise both ends are formatted, e.g. start "9:00" and end "17:00" give "09:00 AM -
        /// 05:00 PM". A day that has a start but no end makes FormatHours throw.
        /// </summary>
        private static Dictionary<DayOfWeek, string> GetTimeForADay(OfficeInfo officeInfo)
        {
            var dictionary = new Dictionary<DayOfWeek, string>
            {
                [DayOfWeek.Sunday] = string.IsNullOrEmpty(officeInfo.SundayStart) ? "Closed" : FormatHours(officeInfo.SundayStart) + " - " + FormatHours(officeInfo.SundayEnd),
                [DayOfWeek.Monday] = string.IsNullOrEmpty(officeInfo.MondayStart) ? "Closed" : FormatHours(officeInfo.MondayStart) + " - " + FormatHours(officeInfo.MondayEnd),
                [DayOfWeek.Tuesday] = string.IsNullOrEmpty(officeInfo.TuesdayStart) ? "Closed" : FormatHours(officeInfo.TuesdayStart) + " - " + FormatHours(officeInfo.TuesdayEnd),
                [DayOfWeek.Wednesday] = string.IsNullOrEmpty(officeInfo.WednesdayStart) ? "Closed" : FormatHours(officeInfo.WednesdayStart) + " - " + FormatHours(officeInfo.WednesdayEnd),
                [DayOfWeek.Thursday] = string.IsNullOrEmpty(officeInfo.ThursdayStart) ? "Closed" : FormatHours(officeInfo.ThursdayStart) + " - " + FormatHours(officeInfo.ThursdayEnd),
                [DayOfWeek.Friday] = string.IsNullOrEmpty(officeInfo.FridayStart) ? "Closed" : FormatHours(officeInfo.FridayStart) + " - " + FormatHours(officeInfo.FridayEnd),
                [DayOfWeek.Saturday] = string.IsNullOrEmpty(officeInfo.SaturdayStart) ? "Closed" : FormatHours(officeInfo.SaturdayStart) + " - " + FormatHours(officeInfo.SaturdayEnd)
            };

            return dictionary;
        }

        private static string FormatHours(string hours)
        {
            // Parsed with the current culture. An empty string throws FormatException and null
            // throws ArgumentNullException.
            var datetime = DateTime.Parse(hours);
            // "hh" is the two-digit 12-hour clock and "tt" the AM/PM designator, so "13:30"
            // becomes "01:30 PM".
            return datetime.ToString("hh:mm tt");
        }
        
        private static DentistDetails MapDentistDetailsDTO(DentistDetailsDTO dentistDetails, string officeId)
        {
            // Null when the provider has no office with this id; officeInfo is then null as well,
            // and every day reads "Closed".
            var providerOffices = dentistDetails.GetOffice(officeId);
            var officeInfo = providerOffices?.OfficeInfo;
            var daysAndHoursOfOperation = GetTimeForADay(officeInfo ?? new OfficeInfo());

            // Sorts with a rank: primary 0, secondary 1, anything else 2, ignoring case. OrderBy
            // is stable, so equal ranks keep source order. For example, French (other), Spanish
            // (secondary) and English (primary) become "English, Spanish, French". A null
            // Languages list gives null, which is joined as an empty string below.
            var providerLanguages = dentistDetails.Languages
                                                  ?.OrderBy(o =>
                                                  {
                                                      switch (o.LanguageUse.ToLowerInvariant())
                                                      {
                                                          case "primary": return 0;
                                                          case "secondary": return 1;
                                                          default: return 2;
                                                      }
                                                  })
                                                  .Select(l => l.LanguageName);

            // Uses the languages of the first provider office whose id matches, ranked the same
            // way as the provider languages; none when no office matches or it has no list.
            var officeLanguages = dentistDetails.ProviderOffices
                                                .Where(x => x.OfficeInfo.OfficeId == officeId)
                                                .Select(p => p.ProviderOfficeLanguages)
                                                ?.FirstOrDefault()
                                                ?.OrderBy(o =>
                                                {
                                                    switch (o.LanguageUse.ToLowerInvariant())
                                                    {
                                                        case "primary": return 0;
                                                        case "secondary": return 1;
                                                        default: return 2;
                                                    }
                                                })
                                                .Select(l => l.LanguageName);            

            // The fields below FirstName through ProviderId come from the provider record. The
            // phone and office fields come from the matched office and are null when no office
            // matched.
            return new DentistDetails
            {
                FirstName = dentistDetails.ProviderInfo.FirstName,
                LastName = dentistDetails.ProviderInfo.LastName,
                NPI = dentistDetails.ProviderInfo.NPI,
                ProviderLicense = dentistDetails.ProviderInfo.ProviderNumber,
                AcceptingNewMembers = dentistDetails.Contract?.ContractInfo.PanelStatus == "OPN",
                AgesSeen = dentistDetails.GetAgesSeen(),
                DaysAndHoursOfOperation = daysAndHoursOfOperation,
                TodayDaysAndHoursOfOperation = daysAndHoursOfOperation[DateTime.Today.DayOfWeek],
                WebAddressURL = dentistDetails.GetAWebAddressUrl(),
                OfficeLanguages = string.Join(", ", officeLanguages ?? Enumerable.Empty<string>()),
                ProviderLanguages = string.Join(", ", providerLanguages ?? Enumerable.Empty<string>()),
                SpecialNeeds = !string.IsNullOrEmpty(dentistDetails.GetSpecialNeeds()),
                PublicTransportationAvailable = dentistDetails.GetAvailablePublicTransportation(),
                SpecialTraining = string.Join("\n", dentistDetails.GetSpecialTrainings().Where(training => !string.IsNullOrEmpty(training))),
                InstitutionalAffiliations = dentistDetails.GetInstitutionalAffiliations(),
                ProviderId = dentistDetails.ProviderInfo.ProviderId,
                PhoneNumber = officeInfo?.ContactPhone,
                OfficeId = officeInfo?.OfficeId,
                OfficeName = officeInfo?.OfficeName,
                OfficeAddress1 = officeInfo?.Address1,
                OfficeCity = officeInfo?.City,
                OfficeState = officeInfo?.State
            };
        }
        
        /// <summary>
        /// Always returns seven items in a fixed order. Wheelchair access is read from the office
        /// with this id; the other six flags come from record-level helpers that are not given the
        /// office id.
        /// </summary>
        private static IEnumerable<HandicapAccesibilitiesItem> CreateHandicapAccesibilities(DentistDetailsDTO dentistDetails, string officeId)
        {
            var list = new List<HandicapAccesibilitiesItem>();
            // Null when the provider has no office with this id.
            var wheelchairAccess = dentistDetails.GetOffice(officeId)?.OfficeInfo.WheelchairAccess;

            // Only an empty string counts as unknown and gives a null flag.
            if (wheelchairAccess == string.Empty)
            {
                // wheelchair accesibility unknown
                list.Add(new HandicapAccesibilitiesItem
                {
                    Icon = "fal-wheelchair",
                    Description = "Wheelchair Accessible",
                    AvailableHandicap = null
                });
            }
            else
            {
                // "Y" gives true; any other value, including null from a missing office, gives
                // false.
                list.Add(new HandicapAccesibilitiesItem
                {
                    Icon = "fal-wheelchair",
                    Description = "Wheelchair Accessible",
                    AvailableHandicap = wheelchairAccess == "Y"
                });
            }

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-parking",
                Description = "Accessible Parking",
                AvailableHandicap = dentistDetails.HasAccessibleParking()
            });

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-hospital",
                Description = "Accessible Exterior Building",
                AvailableHandicap = dentistDetails.HasAccessibleExteriorBuilding()
            });

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-hospital",
                Description = "Accessible Interior Building",
                AvailableHandicap = dentistDetails.HasAccessibleInteriorBuilding()
            });

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-hand-holding-water",
                Description = "Accessible Rest Room",
                AvailableHandicap = dentistDetails.HasAccessibleRestRoom()
            });

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-stethoscope",
                Description = "Accessible Exam Room",
                AvailableHandicap = dentistDetails.HasAccessibleExamRoom()
            });

            list.Add(new HandicapAccesibilitiesItem
            {
                Icon = "fal-briefcase-medical",
                Description = "Accessible Equipment",
                AvailableHandicap = dentistDetails.HasAccessibleEquipment()
            });

            return list;
        }
        
        /// <summary>
        /// Copies only the list item's name, ids, phone and address, so the page can show them
        /// before the API record arrives. Hours, languages and accessibility stay unset until then.
        /// </summary>
        private static DentistDetails MapDentistDetails(Dentist dentist)
        {
            var details = new DentistDetails
            {
                FirstName = dentist.FirstName,
                LastName = dentist.LastName,
                OfficeId = dentist.OfficeId,
                ProviderId = dentist.ProviderId,
                PhoneNumber = dentist.PhoneNumber,
                OfficeAddress1 = dentist.OfficeAddress1,
                OfficeCity = dentist.OfficeCity,
                OfficeState = dentist.OfficeState,
                OfficeName = dentist.OfficeName
            };

            return details;
        }
        
        /// <summary>
        /// Runs one action at a time and drops calls made while another is running. Calls are not
        /// queued. If the action throws, a device without the required feature gets an alert, and
        /// every other exception goes to HandleException.
        /// </summary>
        private async Task MonitorActionAsync(Func<Task> action)
        {
            // Returns at once when the slot is already held, so a repeated tap is ignored rather
            // than waiting.
            if (_isExecutingLock.CurrentCount == 0)
            {
                return;
            }

            await _isExecutingLock.WaitAsync().ConfigureAwait(false);

            try
            {
                await action.Invoke().ConfigureAwait(false);
                // Keeps the slot held 300 ms after the action finishes, so taps right after
                // completion are dropped too.
                await Task.Delay(300).ConfigureAwait(false);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                await PageDialogService.DisplayAlertAsync("Error", "Phone Dialer is not supported on this device.", "OK");
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
            finally
            {
                // Released on every path, including exceptions, so a failed action does not block
                // later calls.
                _isExecutingLock.Release();
            }
        }
    }
}

/*
 * Loads the member's active coverages from the profile and maps them to display items, with the
 * current selection marked and dates formatted by the configured pattern. The source coverages are
 * kept so a tapped item can be matched back by id. Selecting a coverage takes one of two paths. If
 * no coverage is selected yet, it hands over to the first-selection workflow. Otherwise it
 * switches the coverage, then resets navigation to the secured or non-secured tabs depending on
 * whether the member is still signed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Services;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Lists the member's active coverages with the selected one marked. Picking one at sign-in
    /// opens the secured tabs; picking one later switches the coverage and reopens them.
    /// </summary>
    public class SelectCoveragePageViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IUserContext _userContext;
        private readonly IConfiguration _configuration;
        private readonly ICache _cache;
        /// <summary>
        /// Starts empty, so a tap before loading matches nothing and is ignored; InitializeAsync
        /// replaces it rather than adding to it.
        /// </summary>
        private List<MemberCoverage> _activeMemberCoverages = new List<MemberCoverage>();
        private IEnumerable<SelectCoverageItem> _coverageItems;

        public SelectCoveragePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiManagerService apiManagerService,
            IAuthenticationService authenticationService, IUserContext userContext, IConfiguration configuration, ICache cache)
            : base(navigationService, pageDialogService)
        {
            Title = "Select Coverage";
            _apiManagerService = apiManagerService;
            _authenticationService = authenticationService;
            _userContext = userContext;
            _configuration = configuration;
            _cache = cache;
            SelectCoverageCommand = new Command<SelectCoverageItem>(async (item) => await ExecuteSelectCoverageCommandAsync(item).ConfigureAwait(false));
        }

        public ICommand SelectCoverageCommand { get; }

        public IEnumerable<SelectCoverageItem> CoverageItems
        {
            get => _coverageItems;
            set
            {
                // ShowNoResults depends on this list, so it is re-raised only when SetProperty
                // reports a change.
                if (SetProperty(ref _coverageItems, value))
                {
                    RaisePropertyChanged(nameof(ShowNoResults));
                }
            }
        }

        /// <summary>
        /// False while the list is still null (not loaded yet, or the load failed) and true only
        /// for a loaded, empty list, so the empty message does not show during loading.
        /// </summary>
        public bool ShowNoResults => CoverageItems != null && !CoverageItems.Any();

        /// <summary>
        /// At sign-in the context has no coverages yet, so they come from the profile.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                var profile = await _apiManagerService.GetProfileAsync().ConfigureAwait(false);
                _activeMemberCoverages = profile.ActiveMemberCoverages.ToList();
                // At sign-in there is no selected coverage, so this is null.
                var selectedId = _userContext.SelectedMemberCoverage?.MemberCoverageId;
                // The same pattern formats both dates of every item.
                var dateFormat = _configuration.GetString("date_format");
                var items = _activeMemberCoverages.Select(c => new SelectCoverageItem
                {
                    MemberCoverageId = c.MemberCoverageId,
                    MemberNumber = c.MemberNumber,
                    PlanName = c.PlanName,
                    GroupName = c.GroupName,
                    Relationship = c.Relationship,
                    SubscriberFullName = c.SubscriberFirstName + " " + c.SubscriberLastName,
                    EffectiveDate = c.EffectiveDate.ToString(dateFormat),
                    ExpirationDate = c.ExpirationDate.ToString(dateFormat),
                    IsSelected = c.MemberCoverageId == selectedId
                }).ToList();
                // Items are built before the busy flag is cleared, then assigned on the main
                // thread, which raises CoverageItems and ShowNoResults there.
                await SetIsBusy(false).ConfigureAwait(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => CoverageItems = items).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteSelectCoverageCommandAsync(SelectCoverageItem item)
        {
            // The tapped item is matched by id against the loaded coverages, so the workflows
            // receive the full coverage record rather than the display item.
            var coverage = _activeMemberCoverages.FirstOrDefault(c => c.MemberCoverageId == item?.MemberCoverageId);
            // The busy check keeps a second tap from starting another switch while one is in
            // progress.
            if (coverage == null || IsBusy)
            {
                return;
            }

            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                // No selected coverage means the page was reached during sign-in. The
                // first-selection workflow also receives the whole active list, and this method
                // navigates nowhere itself on that path, hence the early return.
                if (_userContext.SelectedMemberCoverage == null)
                {
                    await WorkflowService.MemberCoverageSelectedAsync(NavigationService, _userContext, _apiManagerService, coverage, _activeMemberCoverages).ConfigureAwait(false);
                    return;
                }

                await WorkflowService.UpdateSelectedMemberCoverageAsync(_authenticationService, _apiManagerService, _userContext, _cache, PageDialogService, coverage).ConfigureAwait(false);
                // A coverage that could not be switched to signs the member out.
                var route = _authenticationService.IsAuthenticated ? Routes.SecuredMainTabbedPage : Routes.NonSecuredMainTabbedPage;
                // The leading slash makes the route absolute, which replaces the navigation stack
                // with a fresh tab page instead of pushing onto it.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await NavigationService.NavigateAsync($"/{route}").ConfigureAwait(false)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }
    }
}

/*
 * Loads the signed-in member's profile with dependents once, when the page initialises. It turns
 * the profile into two sets of grouped rows: one group of member information, and one group per
 * dependent. The rows are built off the UI thread, then both collections are assigned together on
 * the main thread. Phone rows carry a call command only when a number is present, and that command
 * goes through the contact service. The header name and member number are read live from the
 * authentication service and the user context, not from the loaded profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Helpers;
using SelveRen.App.Core.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The member's information and the dependents of the selected coverage, as grouped rows; a
    /// phone row can be called.
    /// </summary>
    public class MyProfileViewModel : ViewModelBase
    {
        private readonly IApiManagerService _apiManagerService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IUserContext _userContext;
        private readonly IContactUsService _contactUsService;
        private IEnumerable<Grouping<string, ProfileItem>> _memberInfoItems;
        private IEnumerable<Grouping<string, ProfileItem>> _dependentsItems;
        private int _tabViewSelectedIndex;

        public MyProfileViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiManagerService apiManagerService,
            IAuthenticationService authenticationService, IUserContext userContext, IContactUsService contactUsService)
            : base(navigationService, pageDialogService)
        {
            Title = "My Profile";
            _apiManagerService = apiManagerService;
            _authenticationService = authenticationService;
            _userContext = userContext;
            _contactUsService = contactUsService;
        }

        /// <summary>
        /// Read on each get; null when there is no current user.
        /// </summary>
        public string UserFullName => _authenticationService.CurrentUser?.FullName;

        /// <summary>
        /// Taken from the selected coverage rather than the loaded profile, so it stays null until
        /// a coverage has been chosen.
        /// </summary>
        public string UserMemberNumber => _userContext.SelectedMemberCoverage?.MemberNumber;

        public int TabViewSelectedIndex
        {
            get => _tabViewSelectedIndex;
            set => SetProperty(ref _tabViewSelectedIndex, value);
        }

        public IEnumerable<Grouping<string, ProfileItem>> MemberInfoItems
        {
            get => _memberInfoItems;
            set => SetProperty(ref _memberInfoItems, value);
        }

        public IEnumerable<Grouping<string, ProfileItem>> DependentsItems
        {
            get => _dependentsItems;
            set => SetProperty(ref _dependentsItems, value);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                var profile = await _apiManagerService.GetMyProfileWithDependentsAsync().ConfigureAwait(false);
                // A profile without a Member or MemberInfo still gets a full set of rows, with
                // empty values, instead of failing on the field reads below.
                var info = profile.Member?.MemberInfo ?? new MemberInfo();
                // The name is trimmed so a missing first or last name leaves no stray space. The
                // address's second line drops leading and trailing spaces and commas: city
                // "Austin", state "TX" and an empty zip give "Austin, TX " and then "Austin, TX".
                // All three empty give ",  " and then an empty string.
                var memberInfoItems = new[]
                {
                    new Grouping<string, ProfileItem>("Member Information", new[]
                    {
                        Item("Name", "fal-user", $"{info.FirstName} {info.LastName}".Trim()),
                        Item("Date of Birth", "fal-birthday-cake", info.DateOfBirth),
                        Item("Email", "fal-envelope", info.Email),
                        Item("Address", "fal-home", info.Address1, $"{info.City}, {info.State} {info.Zip}".Trim(' ', ',')),
                        PhoneItem("Cell Phone", info.CellPhone),
                        PhoneItem("Home Phone", info.HomePhone),
                        PhoneItem("Work Phone", info.WorkPhone),
                    })
                };
                // Each dependent becomes its own group, titled with its full name and holding
                // relationship, birth date and member number rows. ToList runs the projection
                // here, off the UI thread, rather than when the view enumerates it.
                var dependentsItems = profile.Dependents.Select(d => new Grouping<string, ProfileItem>(d.FullName, new[]
                {
                    Item("Relationship", "fal-users", d.Relationship),
                    Item("Date of Birth", "fal-birthday-cake", d.DateOfBirth),
                    Item("Member Number", "fal-id-card", d.MemberNumber),
                })).ToList();
                // The busy flag is cleared before the rows are published.
                await SetIsBusy(false).ConfigureAwait(false);
                // Both properties are set in one main-thread callback, so the two tabs change
                // together and their PropertyChanged events are raised on the UI thread.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    MemberInfoItems = memberInfoItems;
                    DependentsItems = dependentsItems;
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any failure while loading or building the rows goes to the base class handler,
                // and then neither collection is assigned.
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Shared row factory; SecondaryValue stays null unless given, and only the address row
        /// gives one here.
        /// </summary>
        private static ProfileItem Item(string title, string icon, string value, string secondaryValue = null) =>
            new ProfileItem { Title = title, Icon = icon, Value = value, SecondaryValue = secondaryValue };

        /// <summary>
        /// Every phone row uses the same icon. For a null or empty number the row is still shown,
        /// but with no CallCommand, so there is nothing to dial.
        /// </summary>
        private ProfileItem PhoneItem(string title, string phone)
        {
            var item = Item(title, "fal-mobile-alt", phone);
            if (!string.IsNullOrEmpty(phone))
            {
                // The lambda captures this row's phone string, so each row dials its own number.
                item.CallCommand = new Command(async () => await _contactUsService.MakePhoneCall(phone).ConfigureAwait(false));
            }

            return item;
        }
    }
}

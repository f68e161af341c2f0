/*
 * Static workflows for logout, login, coverage selection and refresh, update checks, turning off
 * two-factor authentication and opening an external billing link. Each method receives its
 * services as arguments. Alerts and navigation are wrapped in
 * DeviceExtensions.BeginInvokeOnMainThreadAsync, while service calls run outside those wrappers.
 * Login hands off to MemberCoverageSelectedAsync, which fills the user context with the chosen
 * coverage and the access list before opening the secured tabs. Login, the billing link and
 * coverage refresh catch their failures and end in a logout, navigation or an alert plus error
 * telemetry. The other workflows let exceptions reach the caller.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Diagnostic;
using SelveRen.App.Core.Diagnostic.CustomEvents;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models.Service;
using Microsoft.Identity.Client;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SelveRen.App.Core.Services
{
    public static class WorkflowService
    {
        /// <summary>
        /// Answering No to the confirmation ends the method with no sign-out, navigation or
        /// telemetry.
        /// </summary>
        public static async Task LogoutAsync(INavigationService navigationService, IAuthenticationService authenticationService, IPageDialogService pageDialogService, IUserContext userContext)
        {
            var result = await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => pageDialogService.DisplayAlertAsync("Logout", "Are you sure you want to logout?", "Yes", "No")).ConfigureAwait(false);

            if (result)
            {
                await authenticationService.LogoutAsync().ConfigureAwait(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    // The leading slash makes this an absolute Prism navigation that replaces the
                    // whole stack, so no secured page stays reachable by going back. The context
                    // is cleared only after that navigation finishes.
                    await navigationService.NavigateAsync($"/{Routes.NonSecuredMainTabbedPage}").ConfigureAwait(false);
                    userContext.ClearContext();
                }).ConfigureAwait(false);

                Telemetry.TrackEvent(new LogoutEvent());
            }
        }

        public static async Task LoginAsync(INavigationService navigationService, IAuthenticationService authenticationService, IApiManagerService apiManagerService, IUserContext userContext)
        {
            try
            {
                await authenticationService.LoginAsync().ConfigureAwait(false);
            }
            catch (MsalException externalMsalException) when (externalMsalException.ErrorCode == "authentication_canceled" || externalMsalException.Message.Contains("AADB2C90091"))
            {
                // A cancelled sign-in, recognised by the MSAL error code or by that code in the
                // message, ends the login quietly with no navigation. Any other exception from
                // LoginAsync propagates to the caller.
                return;
            }

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                // The member id and MFA flag are copied from the signed-in user into the context
                // before the loading page is shown while the profile loads.
                userContext.MemberId = authenticationService.CurrentUser.MemberId;
                userContext.EnabledMFA = authenticationService.EnabledMFA;
                await navigationService.NavigateAsync($"/{Routes.LoadingPage}").ConfigureAwait(false);
            }).ConfigureAwait(false);

            try
            {
                var memberResponse = await apiManagerService.GetProfileAsync().ConfigureAwait(false);
                var activeMemberCoverages = memberResponse.ActiveMemberCoverages.ToList();
                // Example: two active coverages lead to SelectCoveragePage so the member can
                // choose. One coverage is applied directly. With none, FirstOrDefault passes null
                // as the selection.
                if (activeMemberCoverages.Count > 1)
                {
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await navigationService.NavigateAsync($"/{Routes.NavigationPage}/{Routes.SelectCoveragePage}").ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }
                else
                {
                    await MemberCoverageSelectedAsync(navigationService, userContext, apiManagerService, activeMemberCoverages.FirstOrDefault(), activeMemberCoverages).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // A failure while loading the profile, the access list or the next page signs the
                // user out again and returns to the non-secured tabs, and only then is the error
                // reported.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await authenticationService.LogoutAsync().ConfigureAwait(false);
                    await navigationService.NavigateAsync($"/{Routes.NonSecuredMainTabbedPage}");
                }).ConfigureAwait(false);

                Telemetry.TrackError(e);
            }
        }

        public static async Task DisableTwoFactorAuthenticationAsync(IAuthenticationService authenticationService, IPageDialogService pageDialogService, IUserContext userContext)
        {
            // The service is called only when the context says MFA is on; otherwise the user is
            // told it is already off.
            if (userContext.EnabledMFA)
            {
                await authenticationService.DisableTwoFactorAuthenticationAsync().ConfigureAwait(false);
                // The flag is cleared only after the service call returns, so a call that throws
                // leaves it set.
                userContext.EnabledMFA = false;
            }
            else
            {
                await pageDialogService.DisplayAlertAsync("Not Available", "Two-Factor Authentication is already disabled", "OK");
            }
        }

        public static async Task ExecuteHpsLoginAsync(IApiManagerService apiManagerService, IPageDialogService pageDialogService)
        {
            try
            {
                // The screen event is tracked before the URI is fetched, so it is recorded even
                // when fetching or opening fails.
                Telemetry.TrackEvent(new ScreenShownEvent("Billing2020"));

                var uri = await apiManagerService.GetHpsUriAsync().ConfigureAwait(false);
                // new Uri throws on a null or malformed string, and that failure is caught below
                // in the same way as a service error.
                await Launcher.OpenAsync(new Uri(uri)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The failure may arrive off the UI thread, so the alert is posted to it.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    await pageDialogService.DisplayAlertAsync("Error", "An error occurred. Please try again later.", "OK")).ConfigureAwait(false);

                Telemetry.TrackError(e);
            }
        }

        /// <summary>
        /// Sets the selected and active coverages, then loads the access list, and navigates to the
        /// secured tabs with an absolute route only after both succeed. Exceptions propagate, which
        /// inside LoginAsync leads to its logout path.
        /// </summary>
        public static async Task MemberCoverageSelectedAsync(INavigationService navigationService, IUserContext userContext, IApiManagerService apiManagerService, MemberCoverage selectedMemberCoverage, IEnumerable<MemberCoverage> activeMemberCoverages)
        {
            userContext.SetMemberCoverages(selectedMemberCoverage, activeMemberCoverages);
            userContext.UserAccesses = await apiManagerService.GetUserAccessListAsync().ConfigureAwait(false);

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await navigationService.NavigateAsync($"/{Routes.SecuredMainTabbedPage}").ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Offers the update page when the server's latest version is newer than the app's; needs
        /// the member token.
        /// </summary>
        public static async Task CheckForUpdateAsync(INavigationService navigationService, IApiManagerService apiManagerService, IApplicationVersion applicationVersion)
        {
            // A null response, a null version string or a string that Version cannot parse skips
            // the popup without any message.
            var latestClientVersion = (await apiManagerService.GetLatestVersionAsync().ConfigureAwait(false))?.LatestClientVersion;
            if (Version.TryParse(latestClientVersion, out var latest)
                && Version.TryParse(applicationVersion.CurrentVersion, out var current)
                && Normalize(latest) > Normalize(current))
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    // Unlike the other routes here this one has no leading slash, so the popup is
                    // pushed onto the current stack instead of replacing it. The server string is
                    // passed on unchanged.
                    await navigationService.NavigateAsync(Routes.ApplicationUpdatePopupPage, new NavigationParameters
                    {
                        { "latestClientVersion", latestClientVersion }
                    }).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Missing parts count as 0, so "1.2" and "1.2.0" are the same version.
        /// </summary>
        private static Version Normalize(Version version) =>
            new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));

        public static async Task UpdateSelectedMemberCoverageAsync(IAuthenticationService authenticationService, IApiManagerService apiManagerService, IUserContext userContext, ICache cacheService, IPageDialogService pageDialogService, MemberCoverage selectedMemberCoverage)
        {
            try
            {
                // Any exception from clearing the cache is handled by the same catch as a failed
                // profile request.
                await cacheService.ClearCacheAsync().ConfigureAwait(false);

                var memberResponse = await apiManagerService.GetProfileAsync().ConfigureAwait(false);
                // The selected coverage is looked up again by MemberCoverageId in the newly
                // fetched profile, so the context stores the server's current copy rather than the
                // object passed in.
                MemberCoverage previouslySelectedCoverage = memberResponse.ActiveMemberCoverages.FirstOrDefault(x => x.MemberCoverageId == selectedMemberCoverage.MemberCoverageId);
                if (previouslySelectedCoverage != null)
                {
                    userContext.SetMemberCoverages(previouslySelectedCoverage, memberResponse.ActiveMemberCoverages);
                    userContext.UserAccesses = await apiManagerService.GetUserAccessListAsync().ConfigureAwait(false);
                }
                else
                {
                    // If the selected id is no longer among the active coverages, the user sees an
                    // error and is logged out, and nothing is reported to telemetry.
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await pageDialogService.DisplayAlertAsync("Error", "Some error occured. Please try again later.", "OK");
                        await authenticationService.LogoutAsync().ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Every exception gets the same alert and logout as a missing coverage, then is
                // reported.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await pageDialogService.DisplayAlertAsync("Error", "Some error occured. Please try again later.", "OK");
                    await authenticationService.LogoutAsync().ConfigureAwait(false);
                }).ConfigureAwait(false);

                Telemetry.TrackError(e);
            }
        }
    }
}

/*
 * Handles sign-in through MSAL against B2C policies and keeps the resulting session in memory.
 * Three public client applications share one client id and redirect URI, point to different policy
 * authorities (sign-in/sign-up, forgot password, MFA) and are built lazily. Assigning Session
 * raises AuthenticationChanged, and AccessToken and IsAuthenticated are derived from it. App
 * lifecycle events end the session on resume after too long asleep or near token expiry: the cache
 * is cleared, an alert is shown and the app navigates to the non-secured tab page.
 */
using SelveRen.App.Abstractions;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Diagnostic;
using SelveRen.App.Core.Diagnostic.CustomEvents;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Models;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Util;
using Microsoft.Identity.Client;
using Prism.AppModel;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// One MSAL client per policy; Lazy defers construction until a flow or ClearPCAUsers first
        /// reads Value.
        /// </summary>
        private readonly Lazy<PublicClientApplication> _pcaSignInSignUp;
        private readonly Lazy<PublicClientApplication> _pcaForgotPassword;
        private readonly Lazy<PublicClientApplication> _pcaMFA;
        private readonly IConfiguration _configuration;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAppLifecycles _appLifecycles;
        private readonly IGlobalNavigationService _globalNavigationService;
        private readonly ICache _cache;
        /// <summary>
        /// Backing field for Session; null means signed out.
        /// </summary>
        private Models.Session _session;
        /// <summary>
        /// Inactivity limit from configuration, compared on resume against the time spent asleep.
        /// </summary>
        private TimeSpan _sessionTimeout;
        /// <summary>
        /// Margin before token expiry inside which a resumed app treats the session as expired.
        /// </summary>
        private TimeSpan _sessionExpirationToleranceBorder;

        /// <summary>
        /// Set from outside and passed to every interactive AcquireTokenAsync call in this class.
        /// </summary>
        public static UIParent UiParent { get; set; }

        public AuthenticationService(IConfiguration configuration, IPageDialogService pageDialogService, IAppLifecycles appLifecycles,
            IGlobalNavigationService globalNavigationService, ICache cache)
        {
            _configuration = configuration;
            _pageDialogService = pageDialogService;
            _appLifecycles = appLifecycles;

            _globalNavigationService = globalNavigationService;
            _cache = cache;

            var authority = _configuration.GetString("b2c_authority");
            var tenant = _configuration.GetString("b2c_tenant_name");
            var clientId = _configuration.GetString("b2c_client_id");
            var policyNameSignInSignUp = _configuration.GetString("b2c_policy_signin_signup_name");
            var policyNameForgotPassword = _configuration.GetString("b2c_policy_forgot_password_name");
            var policyNameMFA = _configuration.GetString("B2C_1A_MFA");
            var returnUri = _configuration.GetString("b2c_return_url");

            // Each authority joins host, tenant and policy under the tfp path; the three differ
            // only in the policy segment.
            var signInSignUpAuthority = $"https://{authority}/tfp/{tenant}/{policyNameSignInSignUp}";
            var forgotPasswordAuthority = $"https://{authority}/tfp/{tenant}/{policyNameForgotPassword}";
            var mfaAuthority = $"https://{authority}/tfp/{tenant}/{policyNameMFA}";

            _pcaSignInSignUp = new Lazy<PublicClientApplication>(() =>
            {
                return new PublicClientApplication(clientId, signInSignUpAuthority)
                {
                    RedirectUri = returnUri,
                    ValidateAuthority = false
                };
            });

            _pcaForgotPassword = new Lazy<PublicClientApplication>(() =>
            {
                return new PublicClientApplication(clientId, forgotPasswordAuthority)
                {
                    RedirectUri = returnUri,
                    ValidateAuthority = false
                };
            });

            _pcaMFA = new Lazy<PublicClientApplication>(() =>
            {
                return new PublicClientApplication(clientId, mfaAuthority)
                {
                    RedirectUri = returnUri,
                    ValidateAuthority = false
                };
            });

            // double.Parse throws if the setting is missing or not a number, which fails
            // construction; a value of 15 gives a 15-minute inactivity limit.
            var timeOutConfig = double.Parse(_configuration.GetString("inactivity_timeout_minutes"));
            _sessionTimeout = TimeSpan.FromMinutes(timeOutConfig);

            // Fixed seven-minute margin, not read from configuration.
            _sessionExpirationToleranceBorder = TimeSpan.FromMinutes(7);

            // Sleep records when the app went to the background, and resume compares the elapsed
            // time against the limits.
            _appLifecycles.OnSleep += AppLifecycles_OnSleep;
            _appLifecycles.OnResume += AppLifecycles_OnResume;
        }

        public User CurrentUser => Session?.User;

        /// <summary>
        /// Dereferences Session without a null check, so this must only be read while signed in; a
        /// null EnabledMFA reads as false.
        /// </summary>
        public bool EnabledMFA => Session.User.EnabledMFA.GetValueOrDefault();

        public string AccessToken => Session?.AccessToken;

        /// <summary>
        /// Signed in means a non-null access token; expiry is not checked here, only on resume.
        /// </summary>
        public bool IsAuthenticated => AccessToken != null;

        public DateTime? WentOnSleep { get; set; }

        public event EventHandler AuthenticationChanged;

        private Models.Session Session
        {
            get => _session;
            // Raises AuthenticationChanged only when the reference changes, so assigning null
            // while already signed out raises nothing.
            set
            {
                var changed = _session != value;
                _session = value;
                if (changed)
                {
                    AuthenticationChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Runs the interactive flow, builds the User from the ID token payload and stores a new
        /// Session with account, expiry and access token. The Session assignment raises
        /// AuthenticationChanged before the login event is tracked.
        /// </summary>
        public async Task LoginAsync()
        {
            var authResult = await AcquireTokenAsync().ConfigureAwait(false);

            // For the given use-cases in this mobile application we will only work with a single User.
            // Therefore, once the user has signed in we will remove any/all users from the internal `UserTokenCache` registry.
            ClearPCAUsers();

            var user = User.FromIDTokenPayload(authResult.IdToken.GetPayloadAs<IDTokenPayload>());

            Session = new Models.Session
            {
                Account = authResult.User,
                ExpiresOn = authResult.ExpiresOn,
                AccessToken = authResult.AccessToken,
                User = user
            };

            Telemetry.TrackEvent(new LoginEvent());
        }


        /// <summary>
        /// The cache is cleared before Session is nulled, so AuthenticationChanged handlers run
        /// after cached data is gone.
        /// </summary>
        public async Task LogoutAsync()
        {
            await _cache.ClearCacheAsync().ConfigureAwait(false);
            Session = null;
        }

        public async Task<AuthenticationResult> AcquireTokenAsync()
        {
            // Scopes are space-separated in configuration; a value of "a b" yields two scopes.
            var scopes = _configuration.GetString("b2c_memberapi_scopes").Split(' ');
            try
            {
                Telemetry.TrackEvent(new ScreenShownEvent("SignIn/SignUp"));
                // Other exceptions propagate to the caller; only the filtered case below switches
                // flows.
                return await _pcaSignInSignUp.Value.AcquireTokenAsync(scopes, (IUser)null, UiParent).ConfigureAwait(false);
            }
            catch (MsalException e) when (e.Message.Contains("AADB2C90118"))
            {
                Telemetry.TrackEvent(new ScreenShownEvent("ForgotPassword"));
                return await AcquireTokenWithForgotPasswordAsync(scopes).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs the forgot-password policy and discards the result, so Session and AccessToken stay
        /// unchanged.
        /// </summary>
        public async Task ChangePasswordAsync()
        {
            var scopes = _configuration.GetString("b2c_memberapi_scopes").Split(' ');

            Telemetry.TrackEvent(new ScreenShownEvent("ChangePassword"));
            await AcquireTokenWithForgotPasswordAsync(scopes).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the MFA policy interactively and discards the result; the session is not updated.
        /// </summary>
        public async Task DisableTwoFactorAuthenticationAsync()
        {
            var scopes = _configuration.GetString("b2c_memberapi_scopes").Split(' ');
            await _pcaMFA.Value.AcquireTokenAsync(scopes, (IUser)null, UiParent).ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the sign-in and forgot-password clients but not the MFA one. Each Users list is
        /// copied with ToList first, so the loop does not enumerate a collection it is removing
        /// from.
        /// </summary>
        private void ClearPCAUsers()
        {
            var internalUsers = _pcaSignInSignUp.Value.Users.ToList();
            foreach (var user in internalUsers)
            {
                _pcaSignInSignUp.Value.Remove(user);
            }

            var forgotPasswordUsers = _pcaForgotPassword.Value.Users.ToList();
            foreach (var user in forgotPasswordUsers)
            {
                _pcaForgotPassword.Value.Remove(user);
            }
        }

        /// <summary>
        /// Inactivity takes precedence over expiry. With a 15-minute limit, 20 minutes asleep ends
        /// the session for inactivity. 5 minutes asleep falls through to the expiry check, which
        /// ends it if now is within 7 minutes of ExpiresOn. WentOnSleep is reset in every case, so
        /// the next resume starts fresh.
        /// </summary>
        private async void AppLifecycles_OnResume(object sender, EventArgs e)
        {
            if (WentOnSleep is DateTime sleepDateTime && DateTime.Now.Subtract(sleepDateTime) >= _sessionTimeout)
            {
                await TerminateSessionAsync("inactivity");
            }
            else if (IsAuthenticated && DateTimeOffset.Now >= Session.ExpiresOn - _sessionExpirationToleranceBorder)
            {
                await TerminateSessionAsync("session_expired");
            }

            WentOnSleep = null;
        }

        private void AppLifecycles_OnSleep(object sender, EventArgs e)
        {
            // Only signed-in sleeps are timed, so a signed-out app never reaches the inactivity
            // branch on resume.
            WentOnSleep = IsAuthenticated ? DateTime.Now : (DateTime?)null;
        }

        /// <summary>
        /// Steps run in order: open popups are closed, the session is dropped, the alert and
        /// telemetry run on the main thread, and navigation starts only after the alert task
        /// completes.
        /// </summary>
        private async Task TerminateSessionAsync(string reason)
        {
            // Any reason other than inactivity shows the expiry text.
            var message = reason == "inactivity"
                ? "You've been logged out due inactivty and in accordance with our security policy. To access your profile, please log in again."
                : "Your session has expired. To access your profile please log in again";

            if (PopupNavigation.Instance.PopupStack.Any())
            {
                await PopupNavigation.Instance.PopAllAsync(false).ConfigureAwait(false);
            }

            await LogoutAsync().ConfigureAwait(false);

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await _pageDialogService.DisplayAlertAsync("Session expired", message, "OK").ConfigureAwait(false);

                if (reason == "inactivity")
                {
                    Telemetry.TrackEvent(new SessionTimeoutEvent());
                }
                else
                {
                    Telemetry.TrackEvent(new SessionExpiredEvent());
                }
            }).ConfigureAwait(false);

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                // The leading slash makes this an absolute Prism navigation, replacing the stack
                // with the non-secured tab page.
                await _globalNavigationService.NavigationService.NavigateAsync($"/{Routes.NonSecuredMainTabbedPage}").ConfigureAwait(false);
            }).ConfigureAwait(false);

        }

        private async Task<AuthenticationResult> AcquireTokenWithForgotPasswordAsync(IEnumerable<string> scopes)
        {
            // This delay is to make sure the AcquireTokenAsync has finished was is interrupted by an Error.ForgotPassword
            await Task.Delay(100);

            return await _pcaForgotPassword.Value.AcquireTokenAsync(scopes, (IUser)null, UiParent).ConfigureAwait(false);
        }
    }
}

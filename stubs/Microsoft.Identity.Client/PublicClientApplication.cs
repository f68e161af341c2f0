// Stand-in for Microsoft.Identity.Client 1.x (the B2C sign-in service is not rebuilt): AcquireTokenAsync
// shows a plain sign-in page as a modal Xamarin.Forms page and gets the tokens from the sign-in server
// stand-in at {authority}/oauth2/v2.0/token for the policy named in the authority.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Microsoft.Identity.Client
{
    public interface IUser
    {
        string DisplayableId { get; }
    }

    public class UIParent
    {
        public UIParent(object activity)
        {
            Activity = activity;
        }

        public object Activity { get; }
    }

    public class AuthenticationResult
    {
        public string IdToken { get; internal set; }
        public string AccessToken { get; internal set; }
        public DateTimeOffset ExpiresOn { get; internal set; }
        public IUser User { get; internal set; }
    }

    public class MsalException : Exception
    {
        public MsalException(string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }

    public class PublicClientApplication
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly List<IUser> _users = new List<IUser>();

        public PublicClientApplication(string clientId, string authority)
        {
            ClientId = clientId;
            Authority = authority;
        }

        public string ClientId { get; }
        public string Authority { get; }
        public string RedirectUri { get; set; }
        public bool ValidateAuthority { get; set; }

        /// <summary>
        /// Holds only the users signed in since this object was made, with one more entry for each
        /// successful sign-in. These users are not kept in a persisted token cache.
        /// </summary>
        public IEnumerable<IUser> Users => _users.ToList();

        public void Remove(IUser user) => _users.Remove(user);

        /// <summary>
        /// The user and parent arguments are ignored. In place of the B2C web sign-in, this posts a
        /// password grant for the typed e-mail and password. After each failed answer it retries on
        /// the same page, until a grant succeeds or the page throws.
        /// </summary>
        public async Task<AuthenticationResult> AcquireTokenAsync(IEnumerable<string> scopes, IUser user, UIParent parent)
        {
            var page = new SignInPage(Authority);
            await OnMainThreadAsync(() => Application.Current.MainPage.Navigation.PushModalAsync(page, false));
            try
            {
                while (true)
                {
                    var (email, password) = await page.NextAttemptAsync();
                    var answer = await Http.PostAsync(Authority.TrimEnd('/') + "/oauth2/v2.0/token", new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "grant_type", "password" },
                        { "client_id", ClientId },
                        { "scope", string.Join(" ", scopes) },
                        { "username", email },
                        { "password", password },
                    })).ConfigureAwait(false);
                    var body = JObject.Parse(await answer.Content.ReadAsStringAsync().ConfigureAwait(false));
                    if (!answer.IsSuccessStatusCode)
                    {
                        await OnMainThreadAsync(() => page.ShowError((string)body["error_description"] ?? "The sign-in failed."));
                        continue;
                    }

                    var signedIn = new SignedInUser(email);
                    _users.Add(signedIn);
                    return new AuthenticationResult
                    {
                        IdToken = (string)body["id_token"],
                        AccessToken = (string)body["access_token"],
                        ExpiresOn = DateTimeOffset.Now.AddSeconds((double)body["expires_in"]),
                        User = signedIn
                    };
                }
            }
            finally
            {
                await OnMainThreadAsync(() => Application.Current.MainPage.Navigation.PopModalAsync(false));
            }
        }

        private static Task OnMainThreadAsync(Func<Task> action)
        {
            var done = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        private static Task OnMainThreadAsync(Action action) => OnMainThreadAsync(() =>
        {
            action();
            return Task.CompletedTask;
        });

        private class SignedInUser : IUser
        {
            public SignedInUser(string displayableId)
            {
                DisplayableId = displayableId;
            }

            public string DisplayableId { get; }
        }
    }
}

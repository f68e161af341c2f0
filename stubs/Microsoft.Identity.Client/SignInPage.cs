// Stand-in for the B2C sign-in screens: e-mail and password for sign-in (with "Forgot your password?"),
// e-mail and new password for the password-reset policy, e-mail, password and a confirm for the MFA
// opt-out policy. Cancel and "Forgot your password?" end the attempt with the errors B2C gives.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Microsoft.Identity.Client
{
    internal class SignInPage : ContentPage
    {
        private readonly Entry _email = new Entry { Placeholder = "Email" };
        private readonly Entry _password = new Entry { IsPassword = true };
        private readonly Label _error = new Label { IsVisible = false };
        private TaskCompletionSource<(string, string)> _attempt = new TaskCompletionSource<(string, string)>();

        public SignInPage(string authority)
        {
            var policy = authority.ToLowerInvariant();
            var isReset = policy.Contains("password");
            var isMfa = policy.Contains("mfa");
            Title = isReset ? "Reset your password" : isMfa ? "Turn off two-factor authentication" : "Sign in";
            _password.Placeholder = isReset ? "New password" : "Password";

            var submit = new Button { Text = isReset ? "Change password" : isMfa ? "Confirm" : "Sign in" };
            submit.Clicked += (s, e) => _attempt.TrySetResult((_email.Text, _password.Text));
            var cancel = new Button { Text = "Cancel" };
            cancel.Clicked += (s, e) => OnBackButtonPressed();

            var layout = new StackLayout { Children = { _email, _password, _error, submit } };
            if (!isReset && !isMfa)
            {
                var forgot = new Button { Text = "Forgot your password?" };
                forgot.Clicked += (s, e) => _attempt.TrySetException(new MsalException("access_denied", "AADB2C90118: The user has forgotten their password."));
                layout.Children.Add(forgot);
            }

            layout.Children.Add(cancel);
            Content = layout;
        }

        /// <summary>
        /// The back button cancels, as on the real sign-in screen.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            _attempt.TrySetException(new MsalException("authentication_canceled", "User canceled authentication"));
            return true;
        }

        public async Task<(string Email, string Password)> NextAttemptAsync()
        {
            var result = await _attempt.Task.ConfigureAwait(false);
            _attempt = new TaskCompletionSource<(string, string)>();
            return result;
        }

        public void ShowError(string message)
        {
            _error.Text = message;
            _error.IsVisible = true;
        }
    }
}

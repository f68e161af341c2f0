/*
 * Prefills a contact form and sends it by e-mail, and dials a state office number. On every
 * navigation to the page, first and last name are copied from the signed-in user, and state and
 * phone then arrive from the profile API without blocking navigation. Each field is a Validatable
 * wrapper whose rules are registered once in the constructor. The e-mail command validates all
 * fields, builds the message text from their current values, hands it to the contact service and
 * then navigates back. The dial command passes its string parameter straight to the contact
 * service and shows an alert when the device has no dialer.
 */
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Validation;
using SelveRen.App.Core.Validation.Rules;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Contact form prefilled from the signed-in member's profile and sent by e-mail, plus dialing
    /// a state office number.
    /// </summary>
    public class ContactUsPageViewModel : ViewModelBase
    {
        private readonly IContactUsService _contactService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IApiManagerService _apiManagerService;
        /// <summary>
        /// Single-slot semaphore used only by MonitorAction to let one wrapped action run at a
        /// time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _isExecutingLock;
        private Validatable<string> _firstName = new Validatable<string>();
        private Validatable<string> _lastName = new Validatable<string>();
        private Validatable<string> _state = new Validatable<string>();
        private Validatable<string> _phone = new Validatable<string>();
        private Validatable<string> _comment = new Validatable<string>();
        public ContactUsPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IContactUsService contactService,
            IAuthenticationService authenticationService,
            IApiManagerService apiManagerService)
            : base(navigationService, pageDialogService)
        {
            Title = "Contact Us";
            _contactService = contactService;
            _authenticationService = authenticationService;
            _apiManagerService = apiManagerService;
            // Initial count 1 means the first WaitAsync succeeds and any later one waits until
            // Release.
            _isExecutingLock = new System.Threading.SemaphoreSlim(1);
            EmailUsCommand = new Command(async () => await ExecuteEmailUs().ConfigureAwait(false));
            // The task returned by ExecuteCallContactStateCommand is not awaited here; its
            // exceptions are caught inside that method, so none should reach the command.
            CallContactStateCommand = new Command<string>((string stateNumber) => ExecuteCallContactStateCommand(stateNumber).ConfigureAwait(false));
            // Rules are attached to the Validatable instances created by the field initializers;
            // assigning a new instance through a property setter would leave it without these
            // rules.
            AddValidation();
        }

        public User CurrentUser
        {
            // Yields null when no authentication service was injected, which OnNavigatedTo treats
            // as no signed-in user.
            get => _authenticationService?.CurrentUser;
        }
        public Validatable<string> FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public Validatable<string> LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public Validatable<string> State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }


        public Validatable<string> Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }
        }


        public Validatable<string> Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, value); }
        }
        public string EmailBody
        {
            // Plain-text body with blank lines between fields; null values appear as empty text.
            get => "First Name: " + FirstName.Value + "\n\nLastName: " + LastName.Value + "\n\nState: " + State.Value + "\n\nPhone: " + Phone.Value + "\n\nComment:\n" + Comment.Value;
        }

        public ICommand CallContactStateCommand { get; private set; }

        public ICommand EmailUsCommand { get; private set; }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (CurrentUser != null)
            {
                // Runs on every navigation to the page, so names typed earlier are replaced by the
                // profile values each time.
                FirstName.Value = CurrentUser.FirstName;
                LastName.Value = CurrentUser.LastName;
                // Not awaited: state and phone fill in later, after navigation completes, and
                // errors are handled inside.
                SetStateAndPhone();
            }
        }
        private async Task SetStateAndPhone()
        {
            try
            {
                // Resumes on the UI thread, where the bound State and Phone are set.
                MemberResponse memberResponse = await _apiManagerService.GetProfileAsync().ConfigureAwait(true);
                // A null response or null MemberInfo throws here and is handled by the catch
                // below, leaving State and Phone unchanged.
                State.Value = memberResponse.MemberInfo.State;
                // Phone preference is cell, then work, then home; home is used even when it is
                // empty, which then fails the Required rule.
                if (string.IsNullOrEmpty(memberResponse.MemberInfo.CellPhone))
                {
                    if (!string.IsNullOrEmpty(memberResponse.MemberInfo.WorkPhone))
                    {
                        Phone.Value = memberResponse.MemberInfo.WorkPhone;
                    }
                    else
                    {
                        Phone.Value = memberResponse.MemberInfo.HomePhone;
                    }
                }
                else
                {
                    Phone.Value = memberResponse.MemberInfo.CellPhone;
                }
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }
        private void AddValidation()
        {
            FirstName.AddRule(new RequiredValidationRule<string> { ValidationMessage = "First name is required" });
            // Runs after the Required rule; the pattern accepts only ASCII letters and spaces, so
            // "Ann Lee" passes while "O'Neil" or "José" fail with this message.
            FirstName.AddRule(new RegExValidationRule<string>("^[a-zA-Z ]+$") { ValidationMessage = "Only letters are allowed" });

            LastName.AddRule(new RequiredValidationRule<string> { ValidationMessage = "Last name is required" });
            LastName.AddRule(new RegExValidationRule<string>("^[a-zA-Z ]+$") { ValidationMessage = "Only letters are allowed" });

            // Comment, State and Phone have only a Required rule, so any non-empty text, including
            // any phone format, is accepted.
            Comment.AddRule(new RequiredValidationRule<string> { ValidationMessage = "Comment is required" });

            State.AddRule(new RequiredValidationRule<string> { ValidationMessage = "State is required" });

            Phone.AddRule(new RequiredValidationRule<string> { ValidationMessage = "Phone is required" });
            
        }

        /// <summary>
        /// Every field is validated before combining the results, so all messages show at once
        /// instead of stopping at the first failure.
        /// </summary>
        private bool Validate()
        {
            var isFirstNameValid = FirstName.Validate();
            var isLastNameValid = LastName.Validate();
            var isCommentValid = Comment.Validate();
            var isPhoneValid = Phone.Validate();
            var isStateValid = State.Validate();
            // Example: a blank comment and missing phone give two false results, each field shows
            // its own message, and the method returns false.
            return isFirstNameValid && isLastNameValid && isCommentValid && isPhoneValid && isStateValid;
        }

        private async Task ExecuteEmailUs()
        {
            try
            {
                // When validation fails nothing is sent and the page stays open with the field
                // messages visible.
                if (Validate())
                {
                    // The mail composer and the navigation both run on the main thread; going back
                    // happens only after EmailUs completes.
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {

                        // EmailBody is read here, when the mail is composed, so it reflects the
                        // field values at that moment.
                        await _contactService.EmailUs(EmailBody).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        // Back navigation follows the e-mail step even if the user dismissed the
                        // composer without sending.
                        await NavigationService.GoBackAsync().ConfigureAwait(false);
                    }).ConfigureAwait(false);

                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                await HandleException(fnsEx).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Drops a call while another is running rather than queueing it; the 300 ms hold after the
        /// action keeps the lock taken so quick repeat taps are ignored.
        /// </summary>
        private async Task MonitorAction(Func<Task> action)
        {
            // If the slot is already taken, the call returns immediately without running the
            // action or showing anything.
            if (_isExecutingLock.CurrentCount == 0)
            {
                return;
            }

            await _isExecutingLock.WaitAsync().ConfigureAwait(false);

            try
            {
                await action().ConfigureAwait(false);

                await Task.Delay(300).ConfigureAwait(false); // AVOID SPAM OR MULTI-TAP ON THE SCREEN.
            }
            catch (FeatureNotSupportedException)
            {
                // A missing dialer is reported with a fixed alert instead of going through
                // HandleException.
                await PageDialogService.DisplayAlertAsync("Error", "Phone Dialer is not supported on this device.", "OK");
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
            finally
            {
                // Released in finally so a failing action or alert still frees the slot for the
                // next call.
                _isExecutingLock.Release();
            }
        }

        private async Task ExecuteCallContactStateCommand(string stateNumber)
        {
            // A null or empty number does nothing, with no message shown.
            if (!string.IsNullOrEmpty(stateNumber))
            {
                try
                {
                    // The number is passed exactly as received from the command parameter, with no
                    // formatting or validation.
                    await _contactService.MakePhoneCall(stateNumber).ConfigureAwait(false);
                }
                catch (ArgumentNullException anEx)
                {
                    await HandleException(anEx).ConfigureAwait(false);
                }
                catch (FeatureNotSupportedException)
                {
                    // Same fixed alert text as MonitorAction uses, shown when the device has no
                    // phone dialer.
                    await PageDialogService.DisplayAlertAsync("Error", "Phone Dialer is not supported on this device.", "OK");
                }
                catch (Exception ex)
                {
                    await HandleException(ex).ConfigureAwait(false);
                }
            }
        }
    }
}

/*
 * Tapping the page lazily builds one contact popup that shares the page's binding context, caches
 * it, and pushes it with animation onto the popup navigation stack from the main thread. Later
 * taps show the same instance again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using SelveRen.App.Core.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelveRen.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        private ContactUsPopUpPage _contactUsPopUpPage;

        public ContactUsPage()
        {
            // Assigned before InitializeComponent because the property raises no change
            // notification, so only a value already set is seen.
            TapCommand = new Command(async () => await ExecuteTapCommand().ConfigureAwait(false));
            InitializeComponent();
        }

        public ICommand TapCommand { get; private set; }

        private async Task ExecuteTapCommand()
        {
            if (_contactUsPopUpPage is null)
            {
                _contactUsPopUpPage = CreateContactUsPopUpPage();
            }

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await PopupNavigation.Instance.PushAsync(_contactUsPopUpPage, true).ConfigureAwait(false)).ConfigureAwait(false);
        }

        private ContactUsPopUpPage CreateContactUsPopUpPage()
        {
            var contactUsPopUpPage = new ContactUsPopUpPage();

            // Copied once at creation, so a binding context the page gets later never reaches the
            // cached popup.
            contactUsPopUpPage.BindingContext = BindingContext;

            return contactUsPopUpPage;
        }
    }
}

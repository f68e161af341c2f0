/*
 * Shows a filter popup over this page, created once and reused, sharing the page's binding
 * context. The popup opens from Filter_Clicked or when navigation arrives with a "dentalPlan" or
 * "officeLanguage" parameter. While the popup is on the popup stack, the back button closes it
 * instead of leaving the page.
 */
using System;
using System.Linq;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace SelveRen.App.Views
{
    public partial class DentistsPage : ContentPage, INavigatedAware
    {
        /// <summary>
        /// Created on first show and kept, so the back-button check can find it on the popup stack.
        /// </summary>
        private FindDentistFilterPage _findDentistFilterPage;

        public DentistsPage()
        {
            InitializeComponent();

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Either key opens the popup; the parameter values are not read here.
            if (parameters.ContainsKey("dentalPlan"))
            {
                ShowFilterPopUp();
            }

            if (parameters.ContainsKey("officeLanguage"))
            {
                ShowFilterPopUp();
            }
        }

        protected override bool OnBackButtonPressed()
    {
            if (_findDentistFilterPage != null && PopupNavigation.Instance.PopupStack.Contains(_findDentistFilterPage))
            {
                try
                {
                    // Returning true marks the press as handled; the pop itself runs later on the
                    // main thread.
                    Device.BeginInvokeOnMainThread(async () => await PopupNavigation.Instance.PopAsync());

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        private void Filter_Clicked(object sender, EventArgs e)
        {
            ShowFilterPopUp();
        }

        private void ShowFilterPopUp()
        {
            if (_findDentistFilterPage == null)
            {
                _findDentistFilterPage = CreateFindDentistFilterPage();
            }

            Device.BeginInvokeOnMainThread(
                async () => await PopupNavigation.Instance.PushAsync(_findDentistFilterPage));
        }

        /// <summary>
        /// The context is copied once at creation, so later changes to the page's BindingContext
        /// don't reach the cached popup.
        /// </summary>
        private FindDentistFilterPage CreateFindDentistFilterPage() => new FindDentistFilterPage
        {
            BindingContext = BindingContext
        };
    }
}

/*
 * Extends the full-card view model with three popup commands: closing the popup, requesting a
 * printed card, and saving the card as an image. On initialization it keeps a card passed in by
 * navigation or else fetches one from the API, then publishes it on the UI thread. Saving shows
 * the card in a full-screen popup, captures the screen, stores the picture and pops the popup, in
 * that order, because the capture is of whatever is on screen.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Abstractions;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Util;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The ID card popup: the card of the selected coverage, a printed card on request, and saving
    /// the full-screen card to the phone's gallery.
    /// </summary>
    public class MyIDCardPageViewModel : MyIDCardFullPageViewModel
    {
        private readonly IApiManagerService _apiManagerService;
        private readonly IUserContext _userContext;
        private readonly IPopUpNavigation _popUpNavigation;
        private readonly IPermissions _permissions;
        private readonly IScreenshot _screenshot;
        private readonly IFileReader _fileReader;

        public MyIDCardPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IConfiguration configuration,
            IApiManagerService apiManagerService, IUserContext userContext, IPopUpNavigation popUpNavigation, IPermissions permissions,
            IScreenshot screenshot, IFileReader fileReader)
            : base(navigationService, pageDialogService, configuration)
        {
            _apiManagerService = apiManagerService;
            _userContext = userContext;
            _popUpNavigation = popUpNavigation;
            _permissions = permissions;
            _screenshot = screenshot;
            _fileReader = fileReader;
            // Closing goes through the popup navigation, not the Prism navigation service.
            CloseMyIDCardPage = new Command(async () => await _popUpNavigation.PopAsync().ConfigureAwait(false));
            RequestPrintedIDCardCommand = new Command(async () => await ExecuteRequestPrintedIDCardAsync().ConfigureAwait(false));
            // Despite its name, this command saves the card to the gallery; the full-screen page
            // is shown only while the picture is taken.
            NavigateToMyIDCardFullScreenPage = new Command(async () => await ExecuteSaveIDCardAsync().ConfigureAwait(false));
        }

        public ICommand CloseMyIDCardPage { get; }

        public ICommand RequestPrintedIDCardCommand { get; }

        public ICommand NavigateToMyIDCardFullScreenPage { get; }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                await SetIsBusy(true).ConfigureAwait(false);
                // The base has already applied any idCard parameter, so the API is called only
                // when none was passed.
                var idCard = IdCardNavigationParameter ?? await _apiManagerService.GetIDCardAsync().ConfigureAwait(false);
                await SetIsBusy(false).ConfigureAwait(false);
                // Setting the card raises change notifications for it and the derived strings,
                // hence the UI thread.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => IdCardNavigationParameter = idCard).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        private async Task ExecuteRequestPrintedIDCardAsync()
        {
            try
            {
                // Needs a selected coverage; with none, the exception from reading its id goes to
                // HandleException and no request is sent.
                await _apiManagerService.RequestPrintedIDCardAsync(new RequestPrintedIDCard
                {
                    MemberId = _userContext.MemberId,
                    MemberCoverageId = _userContext.SelectedMemberCoverage.MemberCoverageId
                }).ConfigureAwait(false);
                // The confirmation appears only after the request call returns without throwing.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    await PageDialogService.DisplayAlertAsync("ID Card", "Your printed ID card has been requested.", "OK").ConfigureAwait(false)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The card is shown full screen, captured, written to the gallery, then closed again.
        /// </summary>
        private async Task ExecuteSaveIDCardAsync()
        {
            try
            {
                // Runs on the UI thread because it may show the system prompt and the explanatory
                // alert; passing true makes the permission required, so a refusal offers the
                // settings page.
                var granted = await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                    _permissions.RequestStoragePermissionAsync(PageDialogService, "To save your ID card we need permission to write to your photos.", true)).ConfigureAwait(false);
                // A refusal ends here with no further message; any explanation was already shown
                // by the permissions helper.
                if (!granted)
                {
                    return;
                }

                // The card is pushed without animation ahead of the capture and passed under
                // idCard, the key MyIDCardFullPageViewModel reads.
                await _popUpNavigation.PushAsync(Routes.MyIDCardFullScreenPage, false, new NavigationParameters { { "idCard", IdCardNavigationParameter } }).ConfigureAwait(false);
                var image = await _screenshot.TakeScreenshotAsync().ConfigureAwait(false);
                // The captured image is stored under the name MyIDCard with the description Member
                // ID card.
                await _fileReader.SaveImage("MyIDCard", "Member ID card", image).ConfigureAwait(false);
                // Reached only when capture and saving succeed; a throw above goes straight to
                // HandleException.
                await _popUpNavigation.PopAsync(false).ConfigureAwait(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    await PageDialogService.DisplayAlertAsync("ID Card", "Your ID card was saved to your photos.", "OK").ConfigureAwait(false)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }
    }
}

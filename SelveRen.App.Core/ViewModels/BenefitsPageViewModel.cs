/*
 * Shows a benefits PDF and lets the user save and share a benefit document. On first navigation it
 * fetches the PDF address from the API manager. Then, on the main thread, it builds an
 * Authorization header rule for the configured member API authority and switches between the PDF
 * view and a fallback label, depending on whether an address came back. The save command downloads
 * the document bytes and writes them to a fixed file name in a platform-specific folder. It then
 * opens the share flow with the content type from the response. IsBusy gates the save flow.
 */
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Core.Models;
using SelveRen.App.Models;
using SelveRen.App.Models.Service;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class BenefitsPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IApiService _apiService;
        private readonly IApiManagerService _apiManagerService;
        private readonly IConfiguration _configuration;
        private readonly IShareDocumentService _shareDocumentService;
        private readonly IFilePathService _filePathService;
        /// <summary>
        /// Filled in Initialize with a single rule that pairs the configured member API authority
        /// with a bearer Authorization header.
        /// </summary>
        private IEnumerable<HttpHeaderRule> _benefitsAdditionalHeaderRules;
        private string _benefitsPDFUri;
        private bool _isVisibleBenefitsPDF = false;
        private bool _isVisibleLabel = false;
        public BenefitsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IApiService apiService, IApiManagerService apiManagerService,
            IAuthenticationService authenticationService, IConfiguration configuration, IShareDocumentService shareDocumentService, IFilePathService filePathService)
            : base(navigationService, pageDialogService)
        {
            Title = "Benefits";
            _apiService = apiService;
            _apiManagerService = apiManagerService;
            _configuration = configuration;
            _authenticationService = authenticationService;
            _shareDocumentService = shareDocumentService;
            _filePathService = filePathService;

            SaveBenefitDocumentCommand = new Command(() => ExecuteSaveBenefitDocumentCommand());
        }

        public ICommand SaveBenefitDocumentCommand { get; private set; }
        public string BenefitsPDFUri
        {
            // The null is coalesced so bindings see an empty string before Initialize assigns an
            // address.
            get => _benefitsPDFUri ?? string.Empty;
            set => SetProperty(ref _benefitsPDFUri, value);
        }
        public bool IsVisibleBenefitsPDF
        {
            get => _isVisibleBenefitsPDF;
            set => SetProperty(ref _isVisibleBenefitsPDF, value);
        }
        public bool IsVisibleLabel
        {
            get => _isVisibleLabel;
            set => SetProperty(ref _isVisibleLabel, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Storing the task means the load starts only once per view model; later navigations
            // back to this page reuse the existing Initialized task instead of fetching again.
            if (Initialized == null) { Initialized = Initialize(); }
        }

        public IEnumerable<HttpHeaderRule> BenefitsAdditionalHeaderRules
        {
            get => _benefitsAdditionalHeaderRules;
            set => SetProperty(ref _benefitsAdditionalHeaderRules, value);
        }

        /// <summary>
        /// Exposes the first-load task so other code can await the end of initialization.
        /// </summary>
        public Task Initialized { get; private set; }

        private async void ExecuteSaveBenefitDocumentCommand()
        {
            try
            {
                // A tap while a save is still running is ignored, so repeated taps do not start
                // overlapping downloads.
                if (!IsBusy)
                {
                    await SetIsBusy(true).ConfigureAwait(true);
                    var response = await _apiManagerService.GetBenefitDocumentAsync().ConfigureAwait(false);
                    // The same file name is used every time, so each save overwrites the previous
                    // file. On iOS the file goes in the Essentials cache directory; on Android the
                    // folder from the file path service replaces it.
                    var filePath = Path.Combine(FileSystem.CacheDirectory, "benefitDocument.pdf");

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        filePath = Path.Combine(_filePathService.FilePath, "benefitDocument.pdf");
                    }

                    // With no response, nothing is written or shared; only the busy flag is
                    // cleared.
                    if (response != null)
                    {
                        File.WriteAllBytes(filePath, response.Content);

                        // The download continuation ran with ConfigureAwait(false), so sharing,
                        // which opens platform UI, is marshalled back to the main thread here.
                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await _shareDocumentService.ShareFile(new Models.ShareFile
                            {
                                FullPath = filePath,
                                ContentType = response.ContentType
                            }).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    }

                    await SetIsBusy(false).ConfigureAwait(true);
                }
            }
            catch (Exception e)
            {
                // Failures from the download, the file write or the share all go to the base class
                // handler.
                await HandleException(e).ConfigureAwait(false);
            }
        }
        private async Task Initialize()
        {
            try
            {
                SetIsBusy(true);
                var benefitsUri = await _apiManagerService.GetBenefitsUrlAsync().ConfigureAwait(false);
                SetIsBusy(false);
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() =>
                {
                    // The token is read once, when this list is built, so the header value is
                    // fixed at that moment.
                    BenefitsAdditionalHeaderRules = new List<HttpHeaderRule>
                    {
                        new HttpHeaderRule
                        {
                            AuthorityOfInterest = _configuration.GetString("memberapi_authority"),
                            HeaderName = "Authorization",
                            HeaderValue = "Bearer " + _authenticationService.AccessToken,
                        },
                    };

                    // An empty or null address shows the label and hides the PDF view; any other
                    // address is shown in the PDF view with the label hidden. The two flags are
                    // always set opposite each other.
                    if (string.IsNullOrEmpty(benefitsUri))
                    {
                        BenefitsPDFUri = string.Empty;
                        IsVisibleLabel = true;
                        IsVisibleBenefitsPDF = false;

                    }
                    else
                    {
                        this.BenefitsPDFUri = benefitsUri;
                        IsVisibleLabel = false;
                        IsVisibleBenefitsPDF = true;
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }

    }
}

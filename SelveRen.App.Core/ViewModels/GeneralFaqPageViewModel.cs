/*
 * Loads a JSON list of questions and answers from a named embedded resource when the page is
 * initialized and publishes it to Faqs on the UI thread. The public constructor uses the general
 * FAQ resource and title. The protected one lets subclasses supply their own title and resource
 * name, as the FL Medicaid FAQ does.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Util;
using SelveRen.App.Core.Extensions;
using SelveRen.App.Models;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Questions and answers read from an embedded resource.
    /// </summary>
    public class GeneralFaqPageViewModel : ViewModelBase
    {
        private readonly IFileReader _fileReader;
        private readonly string _resourceName;
        private IEnumerable<Faq> _faqs;

        public GeneralFaqPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IFileReader fileReader)
            : this(navigationService, pageDialogService, fileReader, "FAQ", "SelveRen.App.Core.Resources.GeneralFaq.json")
        {
        }

        /// <summary>
        /// Subclasses pass the title shown on the page and the full manifest name of their embedded
        /// JSON resource.
        /// </summary>
        protected GeneralFaqPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IFileReader fileReader, string title, string resourceName)
            : base(navigationService, pageDialogService)
        {
            Title = title;
            _fileReader = fileReader;
            _resourceName = resourceName;
        }

        public IEnumerable<Faq> Faqs
        {
            get => _faqs;
            set => SetProperty(ref _faqs, value);
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            try
            {
                // The resource text is deserialized as a List<Faq>; text that is not such a JSON
                // array throws, goes to HandleException and leaves Faqs unset.
                var faqs = JsonConvert.DeserializeObject<List<Faq>>(await _fileReader.Retrieve(_resourceName).ConfigureAwait(false));
                // Faqs raises PropertyChanged for bound views, so it is assigned on the main
                // thread; the ConfigureAwait(false) awaits above may have moved the code off it.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => Faqs = faqs).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleException(e).ConfigureAwait(false);
            }
        }
    }
}

/*
 * Holds an ID card and derives two display strings from it: the effective date in the configured
 * date_format, and the dependents' names one per line. The card arrives through the idCard
 * navigation parameter. Setting it raises change notifications for both derived strings so
 * bindings refresh. MyIDCardPageViewModel extends this class with loading and actions.
 */
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Models;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// Shows the member's ID card, handed over under "idCard".
    /// </summary>
    public class MyIDCardFullPageViewModel : ViewModelBase
    {
        private readonly IConfiguration _configuration;
        private IDCard _idCardNavigationParameter;

        public MyIDCardFullPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IConfiguration configuration)
            : base(navigationService, pageDialogService)
        {
            Title = "ID Card";
            _configuration = configuration;
        }

        public IDCard IdCardNavigationParameter
        {
            get => _idCardNavigationParameter;
            set
            {
                // SetProperty returns false when the same card is set again, so the derived
                // strings are re-announced only on a real change.
                if (SetProperty(ref _idCardNavigationParameter, value))
                {
                    RaisePropertyChanged(nameof(FormattedEffectiveDate));
                    RaisePropertyChanged(nameof(FormattedDependents));
                }
            }
        }

        /// <summary>
        /// Null when no card is set; otherwise EffectiveDate is formatted with the pattern read
        /// from configuration on each access.
        /// </summary>
        public string FormattedEffectiveDate => IdCardNavigationParameter?.EffectiveDate.ToString(_configuration.GetString("date_format"));

        /// <summary>
        /// Example: two dependents give "First1 Last1" and "First2 Last2" joined by a newline; a
        /// card with no dependent list yields null, and an empty list yields an empty string.
        /// </summary>
        public string FormattedDependents => IdCardNavigationParameter?.IdCardDependents == null
            ? null
            : string.Join("\n", IdCardNavigationParameter.IdCardDependents.Select(d => $"{d.FirstName} {d.LastName}"));

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters).ConfigureAwait(false);
            // Without an idCard parameter the card keeps its current value, which is null on a new
            // instance.
            if (parameters.TryGetValue("idCard", out IDCard idCard))
            {
                IdCardNavigationParameter = idCard;
            }
        }
    }
}

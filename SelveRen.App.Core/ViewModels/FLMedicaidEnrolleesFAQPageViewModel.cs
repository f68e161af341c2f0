using SelveRen.App.Abstractions.Util;
using Prism.Navigation;
using Prism.Services;

namespace SelveRen.App.Core.ViewModels
{
    /// <summary>
    /// The FAQ for Florida Medicaid enrollees; answers may hold HTML.
    /// </summary>
    public class FLMedicaidEnrolleesFAQPageViewModel : GeneralFaqPageViewModel
    {
        public FLMedicaidEnrolleesFAQPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IFileReader fileReader)
            : base(navigationService, pageDialogService, fileReader, "FL Medicaid Enrollees", "SelveRen.App.Core.Resources.FLMedicaidEnrolleesFaq.json")
        {
        }
    }
}

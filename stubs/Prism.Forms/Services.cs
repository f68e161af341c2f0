// Stand-in for Prism.Services.IPageDialogService: alerts go through Page.DisplayAlert, which the
// platform shows and answers.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>
    /// Alerts show on the given page, or else on the current main page; Prism's service uses the
    /// application's main page.
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        private readonly Page _page;

        public PageDialogService()
        {
        }

        internal PageDialogService(Page page)
        {
            _page = page;
        }

        private Page Page => _page ?? Application.Current.MainPage;

        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            Page.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            Page.DisplayAlert(title, message, acceptButton, cancelButton);
    }
}

/*
 * Opens phone and email contact. CallUs and EmailUs take no target, while MakePhoneCall and
 * SendEmail take explicit numbers or recipients.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Services
{
    public interface IContactUsService
    {
        Task CallUs();
        Task EmailUs(string body);
        Task MakePhoneCall(string phoneNumber);
        Task SendEmail(List<string> recipients, string body);
    }
}

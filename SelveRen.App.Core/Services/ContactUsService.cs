/*
 * Opens the phone dialer or email composer for support contact, with a fixed number and address
 * behind CallUs and EmailUs. Phone calls pass through MonitorAction, a one-at-a-time guard; email
 * composing does not.
 */
using SelveRen.App.Abstractions.Services;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SelveRen.App.Core.Services
{
    public class ContactUsService : IContactUsService
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly SemaphoreSlim _isExecutingLock;

        public ContactUsService(IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
            _isExecutingLock = new SemaphoreSlim(1);
        }

        public async Task CallUs()
        {
            await MakePhoneCall("+18005550199").ConfigureAwait(false);
        }

        public async Task EmailUs(string body)
        {
            await SendEmail(new List<string> { "app@contoso.example" }, body).ConfigureAwait(false);
        }

        public async Task MakePhoneCall(string phoneNumber)
        {
            // The lambda contains no await, so the dialer is opened synchronously inside the
            // guard.
            await MonitorAction(async () =>
            {
                PhoneDialer.Open(phoneNumber);
            }).ConfigureAwait(false);
        }

        public async Task SendEmail(List<string> recipients, string body)
        {
            var message = new EmailMessage
            {
                To = recipients,
                Body = body,
                Subject = "Contoso Smiles - Mobile Inquiry"
            };

            await Email.ComposeAsync(message);
        }

        /// <summary>
        /// Drops a call instead of queueing it when the semaphore is already held, so rapid
        /// repeated taps dial once. The lock is kept for 300 ms after the action, extending the
        /// window in which repeats are ignored, and is released in finally even when the action
        /// throws.
        /// </summary>
        private async Task MonitorAction(Func<Task> action)
        {
            if (_isExecutingLock.CurrentCount == 0)
            {
                return;
            }
            
            await _isExecutingLock.WaitAsync().ConfigureAwait(false);

            try
            {
                await action.Invoke().ConfigureAwait(false);
                await Task.Delay(300).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _isExecutingLock.Release();
            }
        }
    }
}

/*
 * Base for page view models. It holds the navigation and dialog services and a bindable title and
 * busy flag, and in OnNavigatedTo it logs a screen-shown telemetry event for every page but the
 * extended launch screen. Subclasses change busy through SetIsBusy and pass errors to
 * HandleException.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Core.Diagnostic;
using SelveRen.App.Core.Diagnostic.CustomEvents;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace SelveRen.App.Core.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, IInitializeAsync, IDestructible
    {
        protected INavigationService NavigationService { get; private set; }
        protected IPageDialogService PageDialogService { get; private set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private bool _isBusy = false;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Unlike Title, this raises PropertyChanged even when the value does not change.
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public virtual string ScreenId
        {
            // The telemetry screen id is the title unless a subclass overrides it, so renaming a
            // page title also renames its reported screen.
            get { return Title; }
        }

        public ViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Adds this view model's class name under _source to the parameters of the outgoing
            // navigation.
            parameters.Add("_source", this.GetType().Name);
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            var vmtype = this.GetType();
            // IsEquivalentTo matches only that exact type here, so a subclass of the launch view
            // model is still tracked.
            var isExtendedLaunchVM = vmtype.IsEquivalentTo(typeof(ExtendedLaunchScreenPageViewModel));

            if (!isExtendedLaunchVM)
            {
                Telemetry.TrackEvent(new ScreenShownEvent(ScreenId));
            }
        }

        public virtual async Task InitializeAsync(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }

        protected virtual async Task HandleException(Exception ex)
        {
            // Not awaited: the busy change is queued on the main thread and may apply after the
            // error is logged.
            this.SetIsBusy(false);

            Telemetry.TrackError(ex);
        }

        protected virtual Task SetIsBusy(bool busy)
        {
            // The task completes once the main thread has applied the value, so awaiting it means
            // IsBusy is set; callers that don't await only queue the change.
            var tcs = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(() =>
            {
                IsBusy = busy;
                tcs.SetResult(true);
            });

            return tcs.Task;
        }
    }
}

// Stand-in for Prism.Mvvm.BindableBase.
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

namespace Prism.Mvvm
{
    /// <summary>
    /// Creates the view model registered with a view's type, as navigation does.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        internal static PageNavigationService NavigationService { get; set; }

        /// <summary>
        /// Unlike Prism, there is no naming convention: only a view model registered with the
        /// page's type is set, and a view that is not a Page throws.
        /// </summary>
        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewModel = NavigationService.CreateViewModel((Page)view);
            if (viewModel != null)
            {
                setDataContextCallback(view, viewModel);
            }
        }
    }
}

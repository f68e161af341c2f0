/*
 * Declares how to push a pop-up by target type name, optionally animated and with Prism navigation
 * parameters, and how to pop one, optionally animated.
 */
using Prism.Navigation;
using System.Threading.Tasks;

namespace SelveRen.App.Core.Abstractions
{
    public interface IPopUpNavigation
    {
        Task PushAsync(string targetType);

        Task PushAsync(string targetType, bool animate);

        Task PushAsync(string targetType, bool animate, NavigationParameters navigationParameters);

        Task PopAsync();

        Task PopAsync(bool animate);
    }
}

/*
 * Exposes one Prism navigation service through a read-only property.
 */
using Prism.Navigation;

namespace SelveRen.App.Core.Services
{
    public interface IGlobalNavigationService
    {
        INavigationService NavigationService { get; }
    }
}

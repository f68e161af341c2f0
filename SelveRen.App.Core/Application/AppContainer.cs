/*
 * Holds an application-wide Prism container provider in a static, publicly settable property.
 */
using Prism.Ioc;

namespace SelveRen.App.Core.Application
{
    public static class AppContainer
    {
        public static IContainerProvider Container { get; set; }
    }
}

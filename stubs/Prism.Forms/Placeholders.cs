// Stand-in for Prism namespaces the app imports without using a type from them.
namespace Prism.AppModel
{
    internal static class NamespacePlaceholder { }
}

namespace Prism.Navigation.Xaml
{
    internal static class NamespacePlaceholder { }
}

/*
 * A menu entry with a title and icon. It can be disabled with a ReasonMessage, and it runs its
 * action through InvokeAsync.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Services
{
    public interface INavigationItem
    {
        string Title { get; }
        string Icon { get; }
        bool IsEnabled { get; set; }
        string ReasonMessage { get; set; }
        Task InvokeAsync();
    }
}

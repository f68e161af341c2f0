/*
 * Contract for the signed-in session: login, logout, password change and turning off two-factor
 * authentication. It also exposes the current user, the access token and state flags, and raises
 * AuthenticationChanged for listeners.
 */
using System;
using System.Threading.Tasks;
using SelveRen.App.Models;

namespace SelveRen.App.Abstractions.Services
{
    public interface IAuthenticationService
    {
        Task LoginAsync();
        Task LogoutAsync();

        User CurrentUser { get; }
        string AccessToken { get; }
        bool IsAuthenticated { get; }
        bool EnabledMFA { get; }
        event EventHandler AuthenticationChanged;

        Task ChangePasswordAsync();

        Task DisableTwoFactorAuthenticationAsync();
    }
}

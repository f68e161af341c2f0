/*
 * Asynchronously returns a public token as a string.
 */
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Services
{
    public interface IPublicAuthenticator
    {
        Task<string> GetPublicTokenAsync();
    }
}

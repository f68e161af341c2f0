/*
 * Returns an IRestClient chosen by name, with an optional access token.
 */
namespace SelveRen.App.Abstractions.RestClient
{
    public interface IRestClientFactory
    {
        IRestClient GetClient(string name, string accessToken = null);
    }
}

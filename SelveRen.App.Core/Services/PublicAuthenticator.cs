/*
 * Posts a form-encoded OAuth password grant, built from configuration values, to the configured
 * token URL and returns the access_token field of the JSON reply. A non-success reply throws
 * RestClientException carrying the response body, the same way RestClient does.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models.Exceptions;

namespace SelveRen.App.Core.Services
{
    /// <summary>
    /// Gets an access token for the shared public account (a password grant), so the public
    /// endpoints work before sign-in.
    /// </summary>
    public class PublicAuthenticator : IPublicAuthenticator
    {
        /// <summary>
        /// One static HttpClient serves all instances, so connections are reused across token
        /// requests.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly IConfiguration _configuration;

        public PublicAuthenticator(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public async Task<string> GetPublicTokenAsync()
        {
            // FormUrlEncodedContent URL-encodes each value; the response_type asks for both access
            // and ID tokens, though only the access token is read below.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "client_id", _configuration.GetString("b2c_public_client_id") },
                { "username", _configuration.GetString("b2c_public_shared_username") },
                { "password", _configuration.GetString("b2c_public_shared_password") },
                { "scope", _configuration.GetString("b2c_public_scopes") },
                { "response_type", "token id_token" },
            });

            var response = await HttpClient.PostAsync(_configuration.GetString("b2c_public_auth_url"), form).ConfigureAwait(false);
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new RestClientException(body, response.StatusCode);
            }

            // If the reply lacks access_token, the cast yields null rather than throwing; a body
            // that is not JSON makes Parse throw.
            return (string)JObject.Parse(body)["access_token"];
        }
    }
}

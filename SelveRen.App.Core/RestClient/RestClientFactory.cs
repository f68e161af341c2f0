/*
 * Builds a new RestClient on each call, pairing a per-name HttpClient with the base address that
 * name maps to in configuration. The token is passed into each RestClient and applied per request,
 * so callers with different tokens can share one HttpClient.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.RestClient;

namespace SelveRen.App.Core.RestClient
{
    /// <summary>
    /// Hands out clients by name: "MemberApi" at memberapi_authority, "GoogleMapsApi" at
    /// googlemapsapi_url. Each name shares one HttpClient; the token goes on each request.
    /// </summary>
    public class RestClientFactory : IRestClientFactory
    {
        /// <summary>
        /// Static, so the HttpClients outlive any factory instance and are reused across the app;
        /// GetOrAdd creates one the first time a name is seen.
        /// </summary>
        private static readonly ConcurrentDictionary<string, HttpClient> HttpClients = new ConcurrentDictionary<string, HttpClient>();
        private readonly IConfiguration _configuration;

        public RestClientFactory(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public IRestClient GetClient(string name, string accessToken = null) =>
            new RestClient(HttpClients.GetOrAdd(name, _ => new HttpClient()), new Uri(GetBaseAddress(name)), accessToken);

        private string GetBaseAddress(string name)
        {
            switch (name)
            {
                case "MemberApi":
                    // Only the host comes from configuration; the trailing slash added here lets
                    // relative paths extend the base instead of replacing its last segment.
                    return $"https://{_configuration.GetString("memberapi_authority")}/";
                case "GoogleMapsApi":
                    // This value is used as it stands, so it needs its own trailing slash for the
                    // same reason.
                    return _configuration.GetString("googlemapsapi_url");
                default:
                    throw new ArgumentException($"There is no REST client named '{name}'.", nameof(name));
            }
        }
    }
}

/*
 * Contract for an HTTP client that sends GET, POST, PUT and HEAD requests with optional query
 * parameters and returns results typed as T. GetContentAsync returns a ContentResponse, and
 * HeadAsync returns an untyped object.
 */
using SelveRen.App.Models.Service;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.RestClient
{
    public interface IRestClient
    {
        /// <summary>
        /// Adds a named header at the client level rather than passing it with a single request.
        /// </summary>
        void AddDefaultRequestHeader(string name, string value);
        Task<T> GetAsync<T>(string requestUri);
        Task<T> GetAsync<T>(string requestUri, Dictionary<string, string> queryParams);
        Task<ContentResponse> GetContentAsync(string requestUri, Dictionary<string, string> queryParams);
        Task<T> PostAsync<T>(string requestUri, object content, Dictionary<string, string> queryParams);
        Task<T> PutAsync<T>(string requestUri, object content, Dictionary<string, string> queryParams);
        Task<object> HeadAsync(string requestUri, Dictionary<string, string> queryParams);
    }
}

/*
 * Every public call goes through SendAsync. It builds the URI, attaches the optional bearer token
 * and the stored extra headers, and serializes any body as JSON. It throws on a non-success status
 * before the caller reads anything. Typed calls then deserialize the body through ReadAsync, while
 * GetContentAsync keeps the raw bytes and media type. The HttpClient is passed in and may be
 * shared, so headers go on each request rather than on the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SelveRen.App.Abstractions.RestClient;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Core.RestClient
{
    /// <summary>
    /// JSON over HTTP relative to a base address. The Bearer header is sent only with a token; an
    /// answer that is not a success throws RestClientException with the body as its message.
    /// </summary>
    public class RestClient : IRestClient
    {
        private readonly HttpClient _httpClient;
        private readonly Uri _baseAddress;
        private readonly string _accessToken;
        /// <summary>
        /// Extra headers belong to this instance and are copied onto each request; setting a name
        /// again replaces its value.
        /// </summary>
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public RestClient(HttpClient httpClient, Uri baseAddress, string accessToken)
        {
            _httpClient = httpClient;
            _baseAddress = baseAddress;
            _accessToken = accessToken;
        }

        public void AddDefaultRequestHeader(string name, string value) => _headers[name] = value;

        public Task<T> GetAsync<T>(string requestUri) => GetAsync<T>(requestUri, null);

        public async Task<T> GetAsync<T>(string requestUri, Dictionary<string, string> queryParams)
        {
            var response = await SendAsync(HttpMethod.Get, requestUri, queryParams, null).ConfigureAwait(false);
            return await ReadAsync<T>(response).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the body as bytes; ContentType is null when the response carries no Content-Type
        /// header.
        /// </summary>
        public async Task<ContentResponse> GetContentAsync(string requestUri, Dictionary<string, string> queryParams)
        {
            var response = await SendAsync(HttpMethod.Get, requestUri, queryParams, null).ConfigureAwait(false);
            return new ContentResponse
            {
                Content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false),
                ContentType = response.Content.Headers.ContentType?.MediaType
            };
        }

        public async Task<T> PostAsync<T>(string requestUri, object content, Dictionary<string, string> queryParams)
        {
            var response = await SendAsync(HttpMethod.Post, requestUri, queryParams, content).ConfigureAwait(false);
            return await ReadAsync<T>(response).ConfigureAwait(false);
        }

        public async Task<T> PutAsync<T>(string requestUri, object content, Dictionary<string, string> queryParams)
        {
            var response = await SendAsync(HttpMethod.Put, requestUri, queryParams, content).ConfigureAwait(false);
            return await ReadAsync<T>(response).ConfigureAwait(false);
        }

        /// <summary>
        /// Only the status matters: a failure throws from SendAsync, and success yields null.
        /// </summary>
        public async Task<object> HeadAsync(string requestUri, Dictionary<string, string> queryParams)
        {
            await SendAsync(HttpMethod.Head, requestUri, queryParams, null).ConfigureAwait(false);
            return null;
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string requestUri, Dictionary<string, string> queryParams, object content)
        {
            var request = new HttpRequestMessage(method, BuildUri(requestUri, queryParams));
            if (_accessToken != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
            }

            foreach (var header in _headers)
            {
                // TryAddWithoutValidation skips format checks, and its false result for a header
                // that cannot go on a request, such as a content header, is ignored.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (content != null)
            {
                // A null content means no body; any other object, even a string, is
                // JSON-serialized, so a string is sent quoted.
                request.Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
            }

            var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
            // The body is read as text so the server's error message becomes the exception
            // message; the response is not returned in this case.
            if (!response.IsSuccessStatusCode)
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                throw new RestClientException(body, response.StatusCode);
            }

            return response;
        }

        /// <summary>
        /// The path is taken relative to the base address; query values are escaped and appended
        /// after any query the path already holds.
        /// </summary>
        private Uri BuildUri(string requestUri, Dictionary<string, string> queryParams)
        {
            var uri = new Uri(_baseAddress, requestUri.TrimStart('/')).ToString();
            if (queryParams == null || queryParams.Count == 0)
            {
                return new Uri(uri);
            }

            // Example: {"q": "a b", "k": null} becomes q=a%20b&k=; a null value is sent empty
            // rather than skipped.
            var query = string.Join("&", queryParams.Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? "")}"));
            return new Uri(uri + (uri.Contains("?") ? "&" : "?") + query);
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // An empty or whitespace body, such as a 204 reply, yields default(T), which is null
            // for reference types, instead of a parse error.
            return string.IsNullOrWhiteSpace(body) ? default : JsonConvert.DeserializeObject<T>(body);
        }
    }
}

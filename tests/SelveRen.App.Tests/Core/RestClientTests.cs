/*
 * Runs an HttpListener on a free loopback port under /maps/api/ and drives RestClientFactory
 * clients against it through configuration that points the maps API URL there. A background loop
 * records each request. Paths ending /missing get a 404 with an error body, autocomplete paths get
 * an empty zero-results answer, and all other paths get the raw query string back as JSON. Tests
 * then check URL building, headers, error handling and the empty autocomplete case.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Core.RestClient;
using SelveRen.App.Core.Services;
using SelveRen.App.Models.Exceptions;
using Xunit;

namespace SelveRen.App.Tests.Core
{
    /// <summary>
    /// The REST client against a local listener that answers with what it was asked.
    /// </summary>
    public class RestClientTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _address;
        private readonly List<HttpListenerRequest> _requests = new List<HttpListenerRequest>();

        public RestClientTests()
        {
            // Binding port 0 makes the system choose a free port. The port is read back and
            // released so the HttpListener can claim it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _address = $"http://127.0.0.1:{port}/maps/api/";
            _listener.Prefixes.Add(_address);
            _listener.Start();
            // The serve loop runs in the background without being awaited, so the constructor
            // returns while requests are still being handled.
            _ = ServeAsync();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // GetContextAsync throws once Dispose closes the listener, and returning here
                    // ends the loop.
                    return;
                }

                _requests.Add(context.Request);
                var failing = context.Request.Url.AbsolutePath.EndsWith("/missing");
                context.Response.StatusCode = failing ? 404 : 200;
                var body = Encoding.UTF8.GetBytes(failing ? "{\"errorMessage\":\"not here\"}"
                    : context.Request.Url.AbsolutePath.EndsWith("/autocomplete/json") ? "{\"status\":\"ZERO_RESULTS\",\"predictions\":[]}"
                    : $"{{\"query\":\"{context.Request.Url.Query}\"}}");
                // A HEAD response must carry no body.
                if (context.Request.HttpMethod != "HEAD")
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }

                context.Response.Close();
            }
        }

        private IConfiguration Configuration()
        {
            var builder = new ConfigurationBuilder();
            builder.Add("googlemapsapi_url", _address);
            builder.Add("googlemapsapi_key", "k");
            return builder.Build();
        }

        private Abstractions.RestClient.IRestClient Client(string token) =>
            new RestClientFactory(Configuration()).GetClient("GoogleMapsApi", token);

        private class Echo
        {
            public string Query { get; set; }
        }

        [Fact]
        public async Task QueryValuesAreEscapedAndAppendedToAQueryAlreadyInThePath()
        {
            // The path already has "?key=k", so the client must add the value with '&'. It must
            // also escape the space as %20 and '&' as %26, giving
            // "?key=k&OfficeCity=Des%20Moines%20%26%20Co".
            var answer = await Client(null).GetAsync<Echo>("/geocode/json?key=k", new Dictionary<string, string> { { "OfficeCity", "Des Moines & Co" } });

            Assert.Equal("?key=k&OfficeCity=Des%20Moines%20%26%20Co", answer.Query);
            // The leading slash on the relative path must not drop the /maps/api base path.
            Assert.Equal("/maps/api/geocode/json", _requests[0].Url.AbsolutePath);
        }

        [Fact]
        public async Task BearerHeaderIsSentOnlyWithAToken()
        {
            await Client(null).GetAsync<Echo>("a");
            await Client("t0ken").GetAsync<Echo>("b");

            // With a null token no Authorization header is sent. With a token it goes as "Bearer "
            // plus the token.
            Assert.Null(_requests[0].Headers["Authorization"]);
            Assert.Equal("Bearer t0ken", _requests[1].Headers["Authorization"]);
        }

        [Fact]
        public async Task AnErrorStatusThrowsWithTheBodyAsMessage()
        {
            // The 404 must become a RestClientException that carries the status and uses the raw
            // response body as its message.
            var ex = await Assert.ThrowsAsync<RestClientException>(() => Client("t").PutAsync<object>("missing", new { A = 1 }, null));

            Assert.Equal(HttpStatusCode.NotFound, ex.StatusCode);
            Assert.Equal("{\"errorMessage\":\"not here\"}", ex.Message);
            await Assert.ThrowsAsync<RestClientException>(() => Client("t").HeadAsync("missing", null));
            // A successful HEAD request gives null.
            Assert.Null(await Client("t").HeadAsync("present", null));
        }

        [Fact]
        public async Task AnAutocompleteWithNoMatchGivesNoPredictions()
        {
            var configuration = Configuration();
            // The listener answers autocomplete with status ZERO_RESULTS and no predictions, and
            // the service must turn that into an empty list, not an error.
            var predictions = await new GoogleApiService(configuration, new RestClientFactory(configuration)).AutoCompleteAsync("Atlantis");

            Assert.Empty(predictions);
        }

        public void Dispose() => _listener.Close();
    }
}

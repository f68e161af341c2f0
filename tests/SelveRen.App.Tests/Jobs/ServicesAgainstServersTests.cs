using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.RestClient;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Core.RestClient;
using SelveRen.App.Core.Services;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Service;
using Xunit;

namespace SelveRen.App.Tests.Jobs
{
    /// <summary>
    /// The app's own API service against the servers' program, over a client that trusts its
    /// certificate as the phone does.
    /// </summary>
    [Collection("phone")]
    public class ServicesAgainstServersTests
    {
        private readonly ServersFixture _servers;

        public ServicesAgainstServersTests(ServersFixture servers)
        {
            _servers = servers;
        }

        private ApiService Api(string token)
        {
            var certificate = X509Certificate2.CreateFromPem(System.IO.File.ReadAllText(_servers.CertPath));
            var http = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => c.Thumbprint == certificate.Thumbprint });
            var builder = new ConfigurationBuilder();
            return new ApiService(new Session(token), new Clients(http), new Session(token), builder.Build());
        }

        [Fact]
        public async Task AnotherMembersOrAnInvalidTokenIsRefusedWith401()
        {
            var member = await Assert.ThrowsAsync<RestClientException>(() => Api("not-a-token").GetProfileAsync("M1001"));
            Assert.Equal(HttpStatusCode.Unauthorized, member.StatusCode);

            var guest = await Assert.ThrowsAsync<RestClientException>(() => Api(null).SearchProvidersAsync(new ProviderSearchParams { OfficeZip = "60601" }));
            Assert.Equal(HttpStatusCode.Unauthorized, guest.StatusCode);
        }

        private class Clients : IRestClientFactory
        {
            private readonly HttpClient _http;

            public Clients(HttpClient http)
            {
                _http = http;
            }

            public IRestClient GetClient(string name, string accessToken = null) =>
                new RestClient(_http, new Uri("https://localhost:7443/"), accessToken);
        }

        /// <summary>
        /// A session holding the given token, signed in when there is one; the same token serves
        /// as the public one.
        /// </summary>
        private class Session : IAuthenticationService, IPublicAuthenticator
        {
            public Session(string token)
            {
                AccessToken = token;
            }

            public string AccessToken { get; }
            public bool IsAuthenticated => AccessToken != null;
            public User CurrentUser => null;
            public bool EnabledMFA => false;
            public event EventHandler AuthenticationChanged { add { } remove { } }
            public Task<string> GetPublicTokenAsync() => Task.FromResult("not-a-public-token");
            public Task LoginAsync() => throw new NotSupportedException();
            public Task LogoutAsync() => throw new NotSupportedException();
            public Task ChangePasswordAsync() => throw new NotSupportedException();
            public Task DisableTwoFactorAuthenticationAsync() => throw new NotSupportedException();
        }
    }
}

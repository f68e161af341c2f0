// Stand-in for the servers the app talks to: the member API, the B2C sign-in service (token endpoint
// for the shared public account and for the sign-in, password-reset and MFA opt-out policies) and
// Google Maps' geocoding and place autocomplete. One program on https://localhost:PORT (PORT
// setting, default 7443) with a self-signed certificate made at start and written as PEM (CERT_PATH
// setting), serving data.json (LATEST_CLIENT_VERSION setting overrides its latest app version).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Servers;

var port = int.Parse(Environment.GetEnvironmentVariable("PORT") ?? "7443");
var certPath = Environment.GetEnvironmentVariable("CERT_PATH") ?? Path.Combine(Path.GetTempPath(), "selveren-servers.pem");
var certificate = Certificates.CreateSelfSigned(certPath);
var data = new Data(Path.Combine(AppContext.BaseDirectory, "data.json"));

var builder = WebApplication.CreateSlimBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(o => o.ListenLocalhost(port, l => l.UseHttps(certificate)));
var app = builder.Build();

// B2C: the shared public account and the three policies the sign-in page posts to.
app.MapPost("/{tenant}/oauth2/v2.0/token", (HttpRequest request) => data.PublicToken(request.Form));
// Only username and password are read from the form; grant_type, client_id, scope and the tenant
// are never checked, unlike B2C's token endpoint.
app.MapPost("/tfp/{tenant}/{policy}/oauth2/v2.0/token", (string policy, HttpRequest request) => data.PolicyToken(policy, request.Form));

// Member API.
app.MapGet("/providers/search", (HttpRequest r) => data.Public(r, () => data.Search(r.Query)));
app.MapGet("/providers/{providerId}/{officeId}", (HttpRequest r, string providerId, string officeId) => data.Public(r, () => data.Provider(providerId, officeId)));
app.MapMethods("/benefits/{basePlanId}/document", new[] { "GET", "HEAD" }, (HttpRequest r, string basePlanId) => data.Public(r, () => data.BenefitDocument(basePlanId)));
app.MapGet("/networks/", (HttpRequest r) => data.Public(r, () => Results.Json(new { results = data.Root["networks"] })));
app.MapGet("/configuration", (HttpRequest r) => data.Public(r, () => Results.Json(new { mobileConfig = new { latestClientVersion = (string)data.Root["latestClientVersion"] } })));
app.MapGet("/members/{memberId}/profile", (HttpRequest r, string memberId) => data.Member(r, memberId, m => data.Profile(m)));
app.MapGet("/members/{memberId}/coverages/", (HttpRequest r, string memberId) => data.Member(r, memberId, m => data.Coverages(m)));
app.MapGet("/members/{memberId}/coverages/{coverageId}/utilization/", (HttpRequest r, string memberId, string coverageId) =>
    data.Member(r, memberId, m => Results.Json(new { results = data.Coverage(m, coverageId)?["utilization"] })));
app.MapGet("/members/{memberId}/coverages/{coverageId}/dependentcoverages/{dependentCoverageId}/utilization/", (HttpRequest r, string memberId, string coverageId, string dependentCoverageId) =>
    data.Member(r, memberId, m => Results.Json(new { results = data.Coverage(m, coverageId)?["dependentUtilization"]?[dependentCoverageId] ?? new JsonArray() })));
app.MapGet("/members/{memberId}/coverages/{coverageId}/effectiveDate/{from}/expirationDate/{to}/dependents", (HttpRequest r, string memberId) =>
    data.Member(r, memberId, m => Results.Json(new { results = m["dependents"] })));
app.MapGet("/idcard/{memberId}/membercoverages/{coverageId}/effectiveDate/{from}/expirationDate/{to}", (HttpRequest r, string memberId, string coverageId) =>
    data.Member(r, memberId, m => data.IdCard(m, coverageId)));
app.MapPost("/idcard/requestIdCard/", async (HttpRequest r) =>
{
    var body = await JsonNode.ParseAsync(r.Body);
    return data.Member(r, Data.Field(body, "MemberId"), m => data.RequestIdCard(m, Data.Field(body, "MemberCoverageId")));
});
app.MapGet("/external/accesslist/{coverageId}", (HttpRequest r, string coverageId) => data.CoverageOwner(r, coverageId, m => Results.Json(data.Coverage(m, coverageId)["accessList"])));
app.MapGet("/external/hps/{coverageId}", (HttpRequest r, string coverageId) => data.CoverageOwner(r, coverageId, m => Results.Json($"{data.Root["hpsAddress"]}?memberCoverageId={coverageId}")));
app.MapPut("/officeTransfer/requestOfficeTransfer", async (HttpRequest r) =>
{
    var body = await JsonNode.ParseAsync(r.Body);
    return data.Member(r, Data.Field(body, "MemberId"), m => data.OfficeTransfer(m, body));
});

// Google Maps.
app.MapGet("/maps/api/geocode/json", (HttpRequest r) => data.Geocode(r.Query["address"], r.Query["place_id"]));
// Like the geocode route above, this route answers without checking any API key, unlike Google
// Maps, which rejects requests that lack one.
app.MapGet("/maps/api/place/autocomplete/json", (HttpRequest r) => data.AutoComplete(r.Query["input"]));

Console.WriteLine($"certificate: {certPath}");
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"listening: https://localhost:{port}"));
app.Run();

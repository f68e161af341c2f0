// Part of the servers' stand-in: the member API's, sign-in's and Google Maps' answers, worked out
// from data.json (members, coverages, providers, offices, networks, places).
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json.Nodes;

namespace Servers
{
    public class Data
    {
        private static readonly Dictionary<string, string> LanguageNames = new Dictionary<string, string>
        {
            { "ENG", "English" }, { "SPA", "Spanish" }, { "POL", "Polish" }
        };

        /// <summary>
        /// Access tokens stay valid only while they are in this in-memory map, so restarting the
        /// program voids every one of them, unlike B2C's signed tokens, which hold until their exp
        /// on any server.
        /// </summary>
        private readonly ConcurrentDictionary<string, (string MemberId, DateTimeOffset Expires)> _tokens = new ConcurrentDictionary<string, (string, DateTimeOffset)>();
        private readonly object _lock = new object();

        public Data(string path)
        {
            Root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            Root["latestClientVersion"] = Environment.GetEnvironmentVariable("LATEST_CLIENT_VERSION") ?? (string)Root["latestClientVersion"];
        }

        public JsonObject Root { get; }

        private IEnumerable<JsonObject> Members => Root["members"].AsArray().Select(m => m.AsObject());
        private IEnumerable<JsonObject> Providers => Root["providers"].AsArray().Select(p => p.AsObject());
        private IEnumerable<JsonObject> Offices => Root["offices"].AsArray().Select(o => o.AsObject());
        private IEnumerable<JsonObject> Places => Root["places"].AsArray().Select(p => p.AsObject());

        public static string Field(JsonNode node, string name) =>
            node?.AsObject().FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value?.ToString();

        // ---- Sign-in ----

        public IResult PublicToken(IFormCollection form)
        {
            var account = Root["publicAccount"];
            return form["username"] == (string)account["username"] && form["password"] == (string)account["password"]
                ? TokenAnswer(null, 60)
                : SignInError("Invalid username or password.");
        }

        /// <summary>
        /// Sign-in checks the password; the password-reset policy sets a new one; the MFA opt-out
        /// policy checks the password and turns two-factor authentication off.
        /// </summary>
        public IResult PolicyToken(string policy, IFormCollection form)
        {
            var member = Members.FirstOrDefault(m => string.Equals((string)m["email"], form["username"], StringComparison.OrdinalIgnoreCase));
            if (member == null)
            {
                return SignInError("We can't seem to find your account.");
            }

            lock (_lock)
            {
                // A policy whose name holds "password" stores the posted password at once, with no
                // email verification step, unlike B2C's password-reset flow, which verifies the
                // account before a new password is set.
                if (policy.Contains("password", StringComparison.OrdinalIgnoreCase))
                {
                    if (string.IsNullOrEmpty(form["password"]))
                    {
                        return SignInError("Enter a new password.");
                    }

                    member["password"] = (string)form["password"];
                    return TokenAnswer(member, (int)member["tokenMinutes"]);
                }

                if ((string)member["password"] != form["password"])
                {
                    return SignInError("Invalid username or password.");
                }

                if (policy.Contains("mfa", StringComparison.OrdinalIgnoreCase))
                {
                    member["enabledMFA"] = false;
                }

                return TokenAnswer(member, (int)member["tokenMinutes"]);
            }
        }

        private static IResult SignInError(string description) =>
            Results.Json(new { error = "invalid_grant", error_description = description }, statusCode: 400);

        private IResult TokenAnswer(JsonObject member, int minutes)
        {
            var expires = DateTimeOffset.UtcNow.AddMinutes(minutes);
            // Claims hold only sub and exp, plus the member's email, names, member id and MFA flag
            // when a member signs in; B2C tokens also carry iss, aud, iat and nbf, which are left
            // out here.
            var claims = new JsonObject
            {
                ["sub"] = (string)member?["memberId"] ?? "public",
                ["exp"] = expires.ToUnixTimeSeconds(),
            };
            if (member != null)
            {
                claims["emails"] = new JsonArray((string)member["email"]);
                claims["given_name"] = (string)member["firstName"];
                claims["family_name"] = (string)member["lastName"];
                claims["extension_MemberId"] = (string)member["memberId"];
                claims["extension_EnabledMFA"] = (bool)member["enabledMFA"];
            }

            var accessToken = Jwt(claims);
            _tokens[accessToken] = ((string)member?["memberId"], expires);
            return Results.Json(new { access_token = accessToken, token_type = "Bearer", expires_in = minutes * 60, id_token = Jwt(claims) });
        }

        /// <summary>
        /// Each token has alg none and a random GUID where a signature would be, unlike B2C, which
        /// signs every token; the tokens mean something only to this program's own lookup.
        /// </summary>
        private static string Jwt(JsonObject claims) =>
            string.Join(".", Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}"), Base64Url(claims.ToJsonString()), Base64Url(Guid.NewGuid().ToString("N")));

        private static string Base64Url(string text) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        // ---- Access ----

        private (string MemberId, DateTimeOffset Expires)? Session(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && _tokens.TryGetValue(header.Substring(7), out var session) && session.Expires > DateTimeOffset.UtcNow
                ? session
                : null;
        }

        /// <summary>
        /// Any valid token: the public account's or a member's.
        /// </summary>
        public IResult Public(HttpRequest request, Func<IResult> answer) => Session(request) == null ? Results.Unauthorized() : answer();

        /// <summary>
        /// Only the member's own token.
        /// </summary>
        public IResult Member(HttpRequest request, string memberId, Func<JsonObject, IResult> answer)
        {
            var session = Session(request);
            var member = Members.FirstOrDefault(m => (string)m["memberId"] == memberId);
            if (session == null || member == null || session.Value.MemberId != memberId)
            {
                return Results.Unauthorized();
            }

            lock (_lock)
            {
                return answer(member);
            }
        }

        public IResult CoverageOwner(HttpRequest request, string coverageId, Func<JsonObject, IResult> answer)
        {
            var owner = Members.FirstOrDefault(m => m["coverages"].AsArray().Any(c => (string)c["memberCoverageId"] == coverageId));
            return Member(request, (string)owner?["memberId"], answer);
        }

        // ---- Member API ----

        private static bool Active(JsonNode coverage) =>
            DateTime.Parse((string)coverage["effectiveDate"]) <= DateTime.Today && DateTime.Today <= DateTime.Parse((string)coverage["expirationDate"]);

        public JsonObject Coverage(JsonObject member, string coverageId) =>
            member["coverages"].AsArray().FirstOrDefault(c => (string)c["memberCoverageId"] == coverageId)?.AsObject();

        private JsonArray ActiveCoverages(JsonObject member) =>
            new JsonArray(member["coverages"].AsArray().Where(Active).Select(c => c.DeepClone()).ToArray());

        public IResult Profile(JsonObject member) =>
            Results.Json(new JsonObject { ["activeMemberCoverages"] = ActiveCoverages(member), ["memberInfo"] = member["info"].DeepClone() });

        public IResult Coverages(JsonObject member)
        {
            var active = ActiveCoverages(member);
            return Results.Json(new JsonObject { ["count"] = active.Count, ["totalCount"] = active.Count, ["results"] = active });
        }

        public IResult IdCard(JsonObject member, string coverageId)
        {
            var coverage = Coverage(member, coverageId);
            if (coverage == null)
            {
                return Results.NotFound();
            }

            return Results.Json(new JsonObject
            {
                ["subscriberFirstName"] = (string)coverage["subscriberFirstName"],
                ["subscriberLastName"] = (string)coverage["subscriberLastName"],
                ["subscriberNumber"] = (string)coverage["subscriberNumber"],
                ["groupName"] = (string)coverage["groupName"],
                ["planName"] = (string)coverage["planName"],
                ["effectiveDate"] = (string)coverage["effectiveDate"],
                ["showIdCardOption"] = (bool)coverage["idCard"]["showIdCardOption"],
                ["idCardOption"] = (string)coverage["idCard"]["idCardOption"],
                ["idCardDependents"] = new JsonArray(member["dependents"].AsArray().Select(d => (JsonNode)new JsonObject
                {
                    ["firstName"] = (string)d["firstName"],
                    ["lastName"] = (string)d["lastName"],
                    ["dateOfBirth"] = DateTime.Parse((string)d["dateOfBirth"], System.Globalization.CultureInfo.GetCultureInfo("en-US")).ToString("yyyy-MM-dd"),
                }).ToArray()),
            });
        }

        public IResult RequestIdCard(JsonObject member, string coverageId)
        {
            if (Coverage(member, coverageId) == null)
            {
                return Results.NotFound();
            }

            Console.WriteLine($"printed ID card requested: member {member["memberId"]}, coverage {coverageId}");
            return Results.Ok();
        }

        /// <summary>
        /// Moves each assignment to the chosen provider's office, unless the provider is not
        /// accepting new patients or is outside the coverage's network.
        /// </summary>
        public IResult OfficeTransfer(JsonObject member, JsonNode request)
        {
            var coverage = Coverage(member, Field(request, "MemberCoverageId"));
            if (coverage == null)
            {
                return Results.NotFound();
            }

            var assignments = request.AsObject().First(p => string.Equals(p.Key, "OfficeTransferAssignments", StringComparison.OrdinalIgnoreCase)).Value.AsArray();
            foreach (var assignment in assignments)
            {
                var provider = Providers.FirstOrDefault(p => (string)p["providerId"] == Field(assignment, "ProviderId"));
                var officeId = Field(assignment, "OfficeId");
                var refusal = provider == null || !provider["offices"].AsArray().Any(o => (string)o == officeId) ? "The selected office was not found."
                    : (string)provider["panelStatus"] != "OPN" ? "The selected dentist is not accepting new patients."
                    : (string)provider["networkId"] != (string)coverage["networkId"] ? "The selected dentist is not in your plan's network."
                    : null;
                if (refusal != null)
                {
                    return Results.Json(new { errorMessage = refusal, memberProviderId = Field(assignment, "MemberProviderId") });
                }
            }

            foreach (var assignment in assignments)
            {
                var pcp = new[] { coverage["currentPcpInfo"], coverage["futurePcpInfo"] }.First(p => (string)p["memberProviderId"] == Field(assignment, "MemberProviderId")).AsObject();
                var provider = Providers.First(p => (string)p["providerId"] == Field(assignment, "ProviderId"));
                var office = Offices.First(o => (string)o["officeId"] == Field(assignment, "OfficeId"));
                pcp["providerId"] = (string)provider["providerId"];
                pcp["providerName"] = $"{provider["firstName"]} {provider["lastName"]}";
                pcp["providerNumber"] = (string)provider["providerNumber"];
                pcp["contractId"] = provider["contractId"].ToString();
                pcp["officeId"] = (string)office["officeId"];
                pcp["officeName"] = (string)office["officeName"];
                pcp["officeAddress1"] = (string)office["address1"];
                pcp["officeCity"] = (string)office["city"];
                pcp["officeState"] = (string)office["state"];
                pcp["contactPhone"] = (string)office["contactPhone"];
                Console.WriteLine($"office transfer: member {member["memberId"]}, assignment {pcp["memberProviderId"]} to {pcp["providerName"]} at {pcp["officeName"]}");
            }

            return Results.Json(new { });
        }

        public IResult BenefitDocument(string basePlanId)
        {
            var file = (string)Root["benefitDocuments"][basePlanId];
            return file == null ? Results.NotFound() : Results.File(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, file)), "application/pdf");
        }

        public IResult Provider(string providerId, string officeId)
        {
            var provider = Providers.FirstOrDefault(p => (string)p["providerId"] == providerId);
            if (provider == null || !provider["offices"].AsArray().Any(o => (string)o == officeId))
            {
                return Results.NotFound();
            }

            var offices = provider["offices"].AsArray().Select(id => Offices.First(o => (string)o["officeId"] == (string)id));
            return Results.Json(new JsonObject
            {
                ["providerInfo"] = new JsonObject
                {
                    ["providerId"] = providerId,
                    ["firstName"] = (string)provider["firstName"],
                    ["lastName"] = (string)provider["lastName"],
                    ["npi"] = (string)provider["npi"],
                    ["providerNumber"] = (string)provider["providerNumber"],
                    ["agesSeen"] = (string)provider["agesSeen"],
                    ["webAddressUrl"] = (string)provider["webAddressUrl"],
                    ["specialNeeds"] = (string)provider["specialNeeds"],
                    ["publicTransportation"] = (string)provider["publicTransportation"],
                    ["institutionalAffiliations"] = (string)provider["institutionalAffiliations"],
                    ["specialTrainings"] = provider["specialTrainings"].DeepClone(),
                },
                ["languages"] = provider["languages"].DeepClone(),
                ["providerOffices"] = new JsonArray(offices.Select(o => (JsonNode)new JsonObject
                {
                    ["officeInfo"] = o.DeepClone(),
                    ["providerOfficeLanguages"] = new JsonArray(o["languages"].AsArray().Select((code, i) => (JsonNode)new JsonObject
                    {
                        ["languageName"] = LanguageNames.TryGetValue((string)code, out var name) ? name : (string)code,
                        ["languageUse"] = i == 0 ? "primary" : "secondary",
                    }).ToArray()),
                }).ToArray()),
                ["contract"] = new JsonObject
                {
                    ["contractInfo"] = new JsonObject
                    {
                        ["contractId"] = (int)provider["contractId"],
                        ["panelStatus"] = (string)provider["panelStatus"],
                        ["panelStatusName"] = (string)provider["panelStatus"] == "OPN" ? "Open" : "Closed",
                        ["contractEffectiveDate"] = "2024-01-01",
                        ["contractExpirationDate"] = "2030-12-31",
                    },
                },
                ["additionalServices"] = provider["additionalServices"] is JsonArray services
                    ? new JsonArray(services.Select(s => (JsonNode)new JsonObject { ["serviceName"] = (string)s }).ToArray())
                    : null,
            });
        }

        /// <summary>
        /// Provider offices matching every filter given, within Distance miles of the searched
        /// place, nearest first.
        /// </summary>
        public IResult Search(IQueryCollection query)
        {
            string Q(string name) => query[name].ToString() is var value && value.Length > 0 ? value : null;
            var origin = Q("OfficeZip") is string zip
                ? Places.FirstOrDefault(p => Component(p, "postal_code") == zip)
                : Places.Where(p => Component(p, "locality") == Q("OfficeCity") && (Q("OfficeState") == null || Component(p, "administrative_area_level_1") == Q("OfficeState")))
                    .OrderByDescending(p => Q("OfficeAddress1") != null && Component(p, "route") == Q("OfficeAddress1")).FirstOrDefault();
            var network = Q("NetworkId") ?? (Q("InNetwork") == "Y" && Q("GroupId") is string group ? (string)Root["groups"][group] : null);
            var distance = Q("Distance") is string within ? double.Parse(within) : double.MaxValue;
            var results = new List<(double Miles, JsonObject Result)>();
            foreach (var provider in Providers)
            {
                if ((Q("IsPCP") != null && (string)provider["isPCP"] != Q("IsPCP"))
                    || (network != null && (string)provider["networkId"] != network)
                    || (Q("ProviderSpecialtyId") != null && provider["specialtyId"].ToString() != Q("ProviderSpecialtyId"))
                    || (Q("PanelStatusCode") != null && (string)provider["panelStatus"] != Q("PanelStatusCode"))
                    || (Q("LastName") != null && !((string)provider["lastName"]).StartsWith(Q("LastName"), StringComparison.OrdinalIgnoreCase))
                    || (Q("ProviderNPI") != null && (string)provider["npi"] != Q("ProviderNPI"))
                    || (Q("PrimaryLicenseNumber") != null && !string.Equals((string)provider["providerNumber"], Q("PrimaryLicenseNumber"), StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                foreach (var office in provider["offices"].AsArray().Select(id => Offices.First(o => (string)o["officeId"] == (string)id)))
                {
                    if ((Q("OfficeName") != null && !((string)office["officeName"]).Contains(Q("OfficeName"), StringComparison.OrdinalIgnoreCase))
                        || (Q("OfficeLanguage") != null && !office["languages"].AsArray().Any(l => (string)l == Q("OfficeLanguage")))
                        || origin == null)
                    {
                        continue;
                    }

                    var miles = Miles((double)origin["lat"], (double)origin["lng"], (double)office["latitude"], (double)office["longitude"]);
                    if (miles <= distance)
                    {
                        results.Add((miles, new JsonObject
                        {
                            ["providerId"] = (string)provider["providerId"],
                            ["officeId"] = (string)office["officeId"],
                            ["contractId"] = (int)provider["contractId"],
                            ["firstName"] = (string)provider["firstName"],
                            ["lastName"] = (string)provider["lastName"],
                            ["officeName"] = (string)office["officeName"],
                            ["officeAddress1"] = (string)office["address1"],
                            ["officeCity"] = (string)office["city"],
                            ["officeState"] = (string)office["state"],
                            ["contactPhone"] = (string)office["contactPhone"],
                            ["distance"] = Math.Round(miles, 1),
                        }));
                    }
                }
            }

            return Results.Json(new { results = new JsonArray(results.OrderBy(r => r.Miles).Select(r => (JsonNode)r.Result).ToArray()) });
        }

        private static double Miles(double lat1, double lng1, double lat2, double lng2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(lat2 - lat1) / 2), 2)
                + Math.Cos(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Pow(Math.Sin(Radians(lng2 - lng1) / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Sqrt(a));
        }

        // ---- Google Maps ----

        private static string Component(JsonObject place, string type) =>
            (string)place["components"].AsArray().FirstOrDefault(c => c[2].AsArray().Any(t => (string)t == type))?[1];

        /// <summary>
        /// A place id, a postal code, an office's address, or text that the place's address holds or
        /// that names its city.
        /// </summary>
        public IResult Geocode(string address, string placeId)
        {
            var text = address?.Trim().ToLowerInvariant();
            var place = placeId != null
                ? Places.FirstOrDefault(p => (string)p["placeId"] == placeId)
                : Places.FirstOrDefault(p => Component(p, "postal_code") == text)
                    ?? Offices.Where(o => text?.Length > 0 && text.StartsWith(((string)o["address1"]).ToLowerInvariant()) && text.Contains(((string)o["city"]).ToLowerInvariant()))
                        .Select(OfficePlace).FirstOrDefault()
                    ?? Places.FirstOrDefault(p => text?.Length > 0 && ((string)p["formattedAddress"]).ToLowerInvariant().Contains(text))
                    ?? Places.Where(p => text?.Length > 0 && text.Contains(Component(p, "locality").ToLowerInvariant())).OrderBy(p => ((string)p["formattedAddress"]).Length).FirstOrDefault();
            if (place == null)
            {
                return Results.Json(new { status = "ZERO_RESULTS", results = new JsonArray() });
            }

            // Geocoding gives at most one result, with only components, formatted address, place
            // id and location; Google's results also carry types, a location type and a viewport,
            // which are left out here.
            return Results.Json(new
            {
                status = "OK",
                results = new JsonArray(new JsonObject
                {
                    ["address_components"] = new JsonArray(place["components"].AsArray().Select(c => (JsonNode)new JsonObject
                    {
                        ["long_name"] = (string)c[0],
                        ["short_name"] = (string)c[1],
                        ["types"] = c[2].DeepClone(),
                    }).ToArray()),
                    ["formatted_address"] = (string)place["formattedAddress"],
                    ["place_id"] = (string)place["placeId"],
                    ["geometry"] = new JsonObject { ["location"] = new JsonObject { ["lat"] = (double)place["lat"], ["lng"] = (double)place["lng"] } },
                }),
            });
        }

        /// <summary>
        /// An office's address as a place at the office's own coordinates.
        /// </summary>
        private static JsonObject OfficePlace(JsonObject office)
        {
            JsonNode Part(string name, string type) => new JsonArray((string)office[name], (string)office[name], new JsonArray(type));
            return new JsonObject
            {
                ["placeId"] = (string)office["officeId"],
                ["formattedAddress"] = $"{office["address1"]}, {office["city"]}, {office["state"]} {office["zip"]}, USA",
                ["lat"] = (double)office["latitude"],
                ["lng"] = (double)office["longitude"],
                ["components"] = new JsonArray(Part("address1", "route"), Part("city", "locality"), Part("state", "administrative_area_level_1"), Part("zip", "postal_code")),
            };
        }

        public IResult AutoComplete(string input)
        {
            var text = input?.Trim().ToLowerInvariant() ?? "";
            // Each prediction holds only description and place_id, and matching is a substring
            // test against the whole formatted address; Google's predictions also carry matched
            // substrings, terms, structured formatting and types.
            var predictions = Places.Where(p => text.Length > 0 && ((string)p["formattedAddress"]).ToLowerInvariant().Contains(text))
                .Select(p => (JsonNode)new JsonObject { ["description"] = (string)p["formattedAddress"], ["place_id"] = (string)p["placeId"] })
                .ToArray();
            return Results.Json(new { status = predictions.Length == 0 ? "ZERO_RESULTS" : "OK", predictions = new JsonArray(predictions) });
        }
    }
}

/*
 * Checks model rules without the phone or servers: reading an ID token's payload into a User,
 * refusing a token that is not three parts, turning provider search parameters into query
 * parameters, and mapping a geocoding answer to a Placemark.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using SelveRen.App.Models;
using SelveRen.App.Models.Exceptions;
using SelveRen.App.Models.Extensions;
using SelveRen.App.Models.Service;
using SelveRen.App.Models.Service.GoogleMaps;
using SelveRen.App.Models.Util;
using Xunit;

namespace SelveRen.App.Tests.Models
{
    public class ModelRulesTests
    {
        /// <summary>
        /// Encodes JSON as unpadded base64url: plain base64 with '=' padding trimmed and '+' and
        /// '/' mapped to '-' and '_'.
        /// </summary>
        private static string Base64Url(string json) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        [Fact]
        public void IdTokenPayloadIsReadFromUnpaddedBase64UrlIntoUser()
        {
            // "?>" and "~~" make '+' and '/' in plain base64, and the length needs padding back.
            var payload = Base64Url("{\"emails\":[\"ann@example.org\"],\"given_name\":\"Ann?>\",\"family_name\":\"Lee~~\",\"extension_MemberId\":\"M1\",\"extension_EnabledMFA\":true}");
            // Confirms the encoded payload really contains a URL-safe character, so that decoding
            // path is exercised.
            Assert.Contains(payload, c => c == '-' || c == '_');

            // The token is three dot-separated parts with the encoded payload in the middle.
            var user = User.FromIDTokenPayload($"h.{payload}.s".GetPayloadAs<IDTokenPayload>());

            Assert.Equal("ann@example.org", user.Email);
            // FullName joins the given and family names with one space.
            Assert.Equal("Ann?> Lee~~", user.FullName);
            Assert.Equal("M1", user.MemberId);
            Assert.True(user.EnabledMFA);
        }

        [Theory]
        [InlineData("a.b")]
        public void IdTokenWithoutThreePartsIsRefused(string token)
        {
            // A token with two dot-separated parts is refused with this exception and message.
            var ex = Assert.Throws<InvalidIdTokenException>(() => token.GetPayloadAs<IDTokenPayload>());
            Assert.Equal("Given ID Token should have 3 parts", ex.Message);
        }

        [Fact]
        public void SearchQueryKeepsPropertyNamesAndLeavesOutEmptyValues()
        {
            // OfficeName is empty and other properties are left unset, so only three keys remain.
            var query = new ProviderSearchParams { LastName = "Smith", OfficeName = "", Distance = 25, IsPCP = "Y" }.ToQueryParams();

            // Keys are sorted first so the check does not depend on dictionary order.
            Assert.Equal(new[] { "Distance", "IsPCP", "LastName" }, query.Keys.OrderBy(k => k));
            // The number 25 becomes the string "25".
            Assert.Equal("25", query["Distance"]);
            Assert.Equal("Smith", query["LastName"]);
        }

        [Fact]
        public void GeocodeAnswerBecomesAPlacemark()
        {
            const string json = @"{""status"":""OK"",""results"":[{
                ""formatted_address"":""1 Main St, Springfield, IL 62701, USA"",""place_id"":""p1"",
                ""geometry"":{""location"":{""lat"":39.8,""lng"":-89.6}},
                ""address_components"":[
                  {""long_name"":""1"",""short_name"":""1"",""types"":[""street_number""]},
                  {""long_name"":""Main Street"",""short_name"":""Main St"",""types"":[""route""]},
                  {""long_name"":""Springfield"",""short_name"":""Springfield"",""types"":[""locality"",""political""]},
                  {""long_name"":""Illinois"",""short_name"":""IL"",""types"":[""administrative_area_level_1"",""political""]},
                  {""long_name"":""United States"",""short_name"":""US"",""types"":[""country"",""political""]},
                  {""long_name"":""62701"",""short_name"":""62701"",""types"":[""postal_code""]}]}]}";

            var placemark = JsonConvert.DeserializeObject<GeocodeResponse>(json).Results.First().ToPlacemark();

            Assert.Equal(39.8, placemark.Location.Latitude);
            Assert.Equal(-89.6, placemark.Location.Longitude);
            // City comes from the locality component; state code and name come from the level-one
            // administrative area's short and long names.
            Assert.Equal("Springfield", placemark.City);
            Assert.Equal("IL", placemark.StateCode);
            Assert.Equal("Illinois", placemark.StateName);
            Assert.Equal("US", placemark.CountryCode);
            Assert.Equal("62701", placemark.PostalCode);
            // Route takes the long name "Main Street", while the formatted address keeps "Main
            // St".
            Assert.Equal("Main Street", placemark.Route);
            Assert.Equal("1", placemark.StreetNumber);
            Assert.Equal("1 Main St, Springfield, IL 62701, USA", placemark.FormatedAddress);
            Assert.Equal("p1", placemark.PlaceId);
        }
    }
}

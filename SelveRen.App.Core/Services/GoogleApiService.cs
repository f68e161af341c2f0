/*
 * Calls the Google Maps web APIs through the rest client named "GoogleMapsApi", appending the
 * configured key to every query. Geocoding by address and geocoding by place id share one private
 * helper, which builds a geocode/json query and maps the first result to a Placemark. Autocomplete
 * returns the raw predictions. Each call URL-encodes its input. Any status other than OK or
 * ZERO_RESULTS becomes an exception, and so does a missing response, whose status reads as
 * "<null>".
 */
using SelveRen.App.Abstractions.Configuration;
using SelveRen.App.Abstractions.RestClient;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models;
using SelveRen.App.Models.Extensions;
using SelveRen.App.Models.Service.GoogleMaps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GoogleService = SelveRen.App.Models.Service.GoogleMaps;

namespace SelveRen.App.Core.Services
{
    public class GoogleApiService : IGoogleApiService
    {
        private readonly IConfiguration _configuration;
        private readonly IRestClientFactory _restClientFactory;

        public GoogleApiService(IConfiguration configuration, IRestClientFactory restClientFactory)
        {
            _configuration = configuration;
            _restClientFactory = restClientFactory;
        }

        /// <summary>
        /// Example: "1 Main St" is sent as geocode/json?address=1+Main+St&amp;key=..., because
        /// WebUtility.UrlEncode turns spaces into plus signs.
        /// </summary>
        public async Task<Placemark> GeocodeFromAddressAsync(string address)
        {
            return await Geocode("address", address).ConfigureAwait(false);
        }

        /// <summary>
        /// The same query is built with place_id as the parameter name, so the id is looked up
        /// directly rather than parsed as text.
        /// </summary>
        public async Task<Placemark> GeocodeFromPlaceIdAsync(string placeId)
        {
            return await Geocode("place_id", placeId).ConfigureAwait(false);
        }

        public async Task<IEnumerable<GoogleService.Prediction>> AutoCompleteAsync(string searchText)
        {
            var googleMapsClient = _restClientFactory.GetClient("GoogleMapsApi");
            var key = _configuration.GetString("googlemapsapi_key");
            // Encoding keeps characters such as &, = or # in the search text from breaking the
            // query string.
            var encodedSearchText = WebUtility.UrlEncode(searchText);

            PredictionResult result = await googleMapsClient.GetAsync<PredictionResult>($"place/autocomplete/json?input={encodedSearchText}&key={key}").ConfigureAwait(false);

            var status = result?.Status;

            // ZERO_RESULTS is accepted, as in geocoding, so a search with no matches gives an
            // empty prediction list.
            if (status != "OK" &&
                status != "ZERO_RESULTS")
            {
                throw new Exception("Google Geocode Status: " + (status ?? "<null>"));
            }

            return result.Predictions;
        }

        /// <summary>
        /// propertyKey becomes the query parameter name as given, so callers must pass a name the
        /// geocode endpoint accepts.
        /// </summary>
        private async Task<Placemark> Geocode(string propertyKey, string value)
        {
            var googleMapsClient = _restClientFactory.GetClient("GoogleMapsApi");
            var key = _configuration.GetString("googlemapsapi_key");

            var encodedAddress = WebUtility.UrlEncode(value);

            var result = await googleMapsClient.GetAsync<GeocodeResponse>($"geocode/json?{propertyKey}={encodedAddress}&key={key}").ConfigureAwait(false);

            var status = result?.Status;

            if (status != "OK" &&
                status != "ZERO_RESULTS")
            {
                throw new Exception("Google Geocode Status: " + (status ?? "<null>"));
            }

            // Only the first result is used. When Results is null the whole expression is null;
            // when the list is empty, ToPlacemark is called with the null that FirstOrDefault
            // returns.
            return result.Results?.FirstOrDefault().ToPlacemark();
        }
    }
}

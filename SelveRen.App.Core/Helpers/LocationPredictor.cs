using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelveRen.App.Abstractions.Services;
using SelveRen.App.Models;
using SelveRen.App.Models.Service.GoogleMaps;

namespace SelveRen.App.Core.Helpers
{
    /// <summary>
    /// Suggests places for the text typed in the location box and resolves the one picked.
    /// </summary>
    public class LocationPredictor
    {
        private readonly IApiManagerService _apiManagerService;

        public LocationPredictor(IApiManagerService apiManagerService)
        {
            _apiManagerService = apiManagerService;
        }

        /// <summary>
        /// A failed search gives no suggestions.
        /// </summary>
        public async Task<IEnumerable<Prediction>> PredictAsync(string text)
        {
            try
            {
                return await _apiManagerService.AutoComplete(text).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return Enumerable.Empty<Prediction>();
            }
        }

        public Task<Placemark> ResolveAsync(Prediction prediction) => _apiManagerService.GeocodeFromPlaceIdAsync(prediction.PlaceId);
    }
}

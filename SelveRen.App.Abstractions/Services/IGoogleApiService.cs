/*
 * Contract for geocoding either an address or a place id into a Placemark, and for getting
 * autocomplete predictions from partial search text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Models;
using SelveRen.App.Models.Service.GoogleMaps;

namespace SelveRen.App.Abstractions.Services
{
    public interface IGoogleApiService
    {
        Task<Placemark> GeocodeFromAddressAsync(string address);

        Task<Placemark> GeocodeFromPlaceIdAsync(string placeId);

        Task<IEnumerable<Prediction>> AutoCompleteAsync(string searchText);
    }
}

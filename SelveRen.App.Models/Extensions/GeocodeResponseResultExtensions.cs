/*
 * Maps a Google geocoding result into the app's Placemark. Each address part is found by its
 * Google component type, and the coordinates are copied out of the result's geometry. Every helper
 * returns null for a null result or a missing component list, so ToPlacemark fills absent parts
 * with null instead of throwing.
 */
using System;
using System.Linq;
using SelveRen.App.Models.Service.GoogleMaps;

namespace SelveRen.App.Models.Extensions
{
    public static class GeocodeResponseResultExtensions
    {
        /// <summary>
        /// A null result maps to null rather than to an empty Placemark.
        /// </summary>
        public static Placemark ToPlacemark(this GeocodeResponseResult gr)
        {
            if (gr == null)
            {
                return null;
            }

            // Country and state are looked up once each because both their long and short names
            // are used. For example, a country component with LongName "Germany" and ShortName
            // "DE" fills CountryName and CountryCode.
            var countryAc = gr.GetCountry();
            var stateAc = gr.GetState();
            return new Placemark
            {
                Location = gr.GetLocation(),
                CountryName = countryAc?.LongName,
                CountryCode = countryAc?.ShortName,
                PostalCode = gr.GetPostalCode()?.LongName,
                StateName = stateAc?.LongName,
                StateCode = stateAc?.ShortName,
                City = gr.GetCity()?.LongName,
                Route = gr.GetRoute()?.LongName,
                StreetNumber = gr.GetStreetNumber()?.LongName,
                FormatedAddress = gr.FormattedAddress,
                PlaceId = gr.PlaceId
            };
        }

        public static AddressComponent GetStreetNumber(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            // When several components carry the type, the first in list order wins, and no match
            // gives null.
            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("street_number"));
        }

        public static AddressComponent GetRoute(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("route"));
        }

        public static AddressComponent GetCity(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("locality"));
        }

        public static AddressComponent GetCountry(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("country"));
        }

        public static AddressComponent GetState(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            // administrative_area_level_1 is Google's top subdivision below country, such as a US
            // state.
            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("administrative_area_level_1"));
        }

        public static AddressComponent GetPostalCode(this GeocodeResponseResult gr)
        {
            if (gr?.AddressComponents == null)
            {
                return null;
            }

            return gr.AddressComponents.FirstOrDefault(ac => ac.Types.Contains("postal_code"));
        }

        public static Location GetLocation(this GeocodeResponseResult gr)
        {
            if (gr?.Geometry?.Location == null)
            {
                return null;
            }

            // A new Location is built, so the Placemark does not hold the geometry's own Location
            // object.
            return new Location
            {
                Longitude = gr.Geometry.Location.Longitude,
                Latitude = gr.Geometry.Location.Latitude,
            };
        }
    }
}

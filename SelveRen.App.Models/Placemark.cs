/*
 * Describes a geocoded place: its coordinates, country, state, city, postal code, street parts, a
 * formatted address and a place id. FindDentistFilter keeps one as the search location.
 */
namespace SelveRen.App.Models
{
    public class Placemark
    {
        public Location Location { get; set; }

        public string CountryCode { get; set; }
        public string CountryName { get; set; }

        public string PostalCode { get; set; }

        public string StateCode { get; set; }

        public string StateName { get; set; }

        public string City { get; set; }

        public string Route { get; set; }

        public string StreetNumber { get; set; }

        public string FormatedAddress { get; set; }

        public string PlaceId { get; set; }
    }
}

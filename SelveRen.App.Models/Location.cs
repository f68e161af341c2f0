/*
 * Holds a point as double latitude and longitude; Dentist and Placemark use it.
 */
namespace SelveRen.App.Models
{
    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

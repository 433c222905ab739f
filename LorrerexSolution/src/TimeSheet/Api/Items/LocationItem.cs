/*
 * Holds a location name, its latitude and longitude as strings, and a WifiId.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class LocationItem
    {
        public string Location { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string WifiId { get; set; }
    }
}

// Stand-in for Xamarin.Forms.Maps: a plain Forms view that keeps its pins and region; the geocoder answers "lat, lon".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        private const double MetersPerMile = 1609.344;

        public Distance(double meters) { Meters = meters; }

        public double Meters { get; }
        public double Miles => Meters / MetersPerMile;
        public double Kilometers => Meters / 1000;

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public class Pin
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public enum MapType { Street, Satellite, Hybrid }

    public class Map : View
    {
        public bool IsShowingUser { get; set; }

        public MapType MapType { get; set; }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>The region last moved to.</summary>
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// This stub sets VisibleRegion at once, unlike Xamarin.Forms.Maps, where the platform map
        /// updates VisibleRegion after it has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }

    /// <summary>
    /// No geocoding service is asked here, unlike Xamarin.Forms.Maps, whose Geocoder asks the
    /// platform for street addresses.
    /// </summary>
    public class Geocoder
    {
        /// <summary>One address: the position itself as "lat, lon".</summary>
        public Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position) =>
            Task.FromResult<IEnumerable<string>>(new[]
            {
                position.Latitude.ToString("0.######", CultureInfo.InvariantCulture) + ", " +
                position.Longitude.ToString("0.######", CultureInfo.InvariantCulture)
            });
    }
}

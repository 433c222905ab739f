// Stand-in for Xam.Plugin.Geolocator (Plugin.Geolocator): the position the host was given.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Stubs;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.Now;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public DateTimeOffset Timestamp { get; }
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; } = new GeolocatorImplementation();
    }

    public sealed class GeolocatorImplementation
    {
        public double DesiredAccuracy { get; set; } = 100;

        /// <summary>True once the host gave a position (`gps LAT LON`).</summary>
        public bool IsGeolocationAvailable => DeviceState.Latitude.HasValue && DeviceState.Longitude.HasValue;

        public bool IsGeolocationEnabled => IsGeolocationAvailable;

        /// <summary>The host's position; null when it gave none.</summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            if (!IsGeolocationAvailable) return Task.FromResult<Position>(null);
            // The timeout, token and heading flag are ignored here, unlike the plugin, which waits
            // for a fix and gives up when the timeout passes.
            return Task.FromResult(new Position(DeviceState.Latitude.Value, DeviceState.Longitude.Value));
        }
    }
}

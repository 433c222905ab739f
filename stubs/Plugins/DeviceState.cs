// Stand-in for the phone itself: what the host tells the device, read by the plugin stand-ins.
using System;

namespace Stubs
{
    public static class DeviceState
    {
        /// <summary>The app's private data folder (settings, properties, photos, Download).</summary>
        public static string DataFolder { get; set; }

        /// <summary>The picture the camera and gallery hand over (`photo PATH`); null = the user cancels.</summary>
        public static string PhotoPath { get; set; }

        /// <summary>The file the file picker hands over (`file PATH`); null = the user cancels.</summary>
        public static string FilePath { get; set; }

        /// <summary>The GPS fix (`gps LAT LON`); null = no location service.</summary>
        public static double? Latitude { get; set; }
        public static double? Longitude { get; set; }

        /// <summary>The text the QR scanner reads (`scan TEXT`); null = the user cancels.</summary>
        public static string ScanText { get; set; }

        /// <summary>Whether the next fingerprint check passes (`finger ok|fail`).</summary>
        public static bool FingerprintOk { get; set; }

        /// <summary>Online or offline (`online|offline`).</summary>
        public static bool IsConnected { get; set; } = true;

        /// <summary>The Wi-Fi network name (`ssid NAME`); null = no Wi-Fi.</summary>
        public static string Ssid { get; set; }

        /// <summary>The text of the last share sheet the app opened, until the host has shown it.</summary>
        public static string LastShare { get; set; }

        /// <summary>The last address the app asked the phone to open (Device.OpenUri), until the host has shown it.</summary>
        public static string LastUri { get; set; }

        /// <summary>Back to a new phone's state, keeping nothing from a previous run.</summary>
        public static void Reset(string dataFolder)
        {
            DataFolder = dataFolder;
            PhotoPath = null;
            FilePath = null;
            Latitude = null;
            Longitude = null;
            ScanText = null;
            FingerprintOk = false;
            IsConnected = true;
            Ssid = null;
            LastShare = null;
            LastUri = null;
        }
    }
}

// Stand-in for Xam.Plugin.Connectivity (Plugin.Connectivity): online or offline as the host says.
using Stubs;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public sealed class ConnectivityImplementation
    {
        public bool IsConnected => DeviceState.IsConnected;
    }
}

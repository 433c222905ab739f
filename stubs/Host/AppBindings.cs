// Part of the phone stand-in: the lines that name the app itself (its device interfaces, `new App()`, app links and push notifications).
using Lorrerex.Solution.Mobile.App.Interfaces;
using Xamarin.Forms;

namespace Stubs
{
    internal static class AppBindings
    {
        public static Application CreateApp() => new Lorrerex.Solution.Mobile.App.App();

        /// <summary>What the Android project registers for the app's device interfaces.</summary>
        public static void RegisterDevices(PhoneHost host)
        {
            DependencyService.RegisterSingleton<INetwork>(new HostNetwork());
            DependencyService.RegisterSingleton<IDevice>(new HostDevice());
            DependencyService.RegisterSingleton<INotification>(new HostNotification(host));
        }

        /// <summary>The phone opened the app through a link: the Android activity stores the query and tells the app.</summary>
        public static void Link(Application app, string query)
        {
            var lorrerex = (Lorrerex.Solution.Mobile.App.App)app;
            lorrerex.QueryString = query;
            lorrerex.AppLinkRequestReceived();
        }

        /// <summary>The user tapped a push notification.</summary>
        public static void Notify(Application app) => ((Lorrerex.Solution.Mobile.App.App)app).NotificationRequestReceived();
    }

    /// <summary>INetwork: the Wi-Fi network the host set (`ssid NAME`), null without Wi-Fi.</summary>
    internal sealed class HostNetwork : INetwork
    {
        public string GetSSID() => DeviceState.Ssid;
    }

    /// <summary>IDevice: a fixed device id.</summary>
    internal sealed class HostDevice : IDevice
    {
        public const string Id = "host-phone-0001";

        public string GetIdentifier() => Id;
    }

    /// <summary>INotification: notifications are shown in the host's printout; token refreshes do nothing.</summary>
    internal sealed class HostNotification : INotification
    {
        private readonly PhoneHost _host;
        private int _count;

        public HostNotification(PhoneHost host) { _host = host; }

        public string AddNewNotification(string message)
        {
            _host.AddNotification(message);
            return (++_count).ToString();
        }

        public void OnTokenRefresh() { }
    }
}

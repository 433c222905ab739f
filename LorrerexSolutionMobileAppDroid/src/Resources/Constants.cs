/*
 * Compile-time strings for push notifications: a connection string granting listen access and the
 * name of the notification hub it addresses.
 */
namespace Lorrerex.Solution.Mobile.App.Droid.Resources
{
    public static class Constants
    {
        public const string ListenConnectionString =
            "Endpoint=sb://notificationhubns.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>";
        public const string NotificationHubName = "FCMNotificationHub";
    }
}

/*
 * Contract for posting a notification message and handling token refresh.
 */
namespace Lorrerex.Solution.Mobile.App.Interfaces
{
    public interface INotification
    {
        string AddNewNotification(string message);
        void OnTokenRefresh();

    }
}

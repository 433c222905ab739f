/*
 * Contract for a platform service reporting the current network SSID.
 */
namespace Lorrerex.Solution.Mobile.App.Interfaces
{
    public interface INetwork
    {
        string GetSSID();
    }
}

/*
 * Contract for a platform service returning a device identifier string.
 */
namespace Lorrerex.Solution.Mobile.App.Interfaces
{
    public interface IDevice
    {
        string GetIdentifier();
    }
}

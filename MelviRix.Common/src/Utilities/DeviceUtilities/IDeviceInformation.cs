/*
 * Returns an identifier for the device as a string.
 */
namespace MelviRix.Common.Utilities.DeviceUtilities
{
    public interface IDeviceInformation
    {
        string GetDeviceID();
    }
}

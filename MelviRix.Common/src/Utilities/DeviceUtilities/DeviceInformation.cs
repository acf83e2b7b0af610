/*
 * Returns the identifier that the device info plugin reports for the current device.
 */
using Plugin.DeviceInfo;

namespace MelviRix.Common.Utilities.DeviceUtilities
{
    public class DeviceInformation : IDeviceInformation
    {
        public DeviceInformation()
        {
        }

        public string GetDeviceID()
        {

            return CrossDeviceInfo.Current.Id;
        }
    }
}

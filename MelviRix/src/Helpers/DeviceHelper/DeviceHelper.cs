/*
 * Reads the platform name, device model and OS version at call time through Xamarin.Forms and the
 * DeviceInfo plugin.
 */
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace MelviRix.Helpers.DeviceHelper
{
    public class DeviceHelper : IDeviceHelper
    {
        public string Android { get => "Android"; set { } }
        public string iOS { get => "iOS"; set { } }

        public string GetDevice()
        {
            return Device.RuntimePlatform;
        }

        public string GetBrand()
        {
            return CrossDeviceInfo.Current.Model;
        }

        public string GetOS(string deviceOS)
        {
            // Passing "Android" yields "Android", a space, then the version string.
            return deviceOS + " " + CrossDeviceInfo.Current.Version;
        }
    }
}

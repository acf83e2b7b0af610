/*
 * Contract for reading the device model, brand and operating system text, with Android and iOS
 * string properties.
 */
namespace MelviRix.Helpers.DeviceHelper
{
    public interface IDeviceHelper
    {
        string Android { get; set; }
        string iOS { get; set; }

        string GetDevice();
        string GetBrand();
        string GetOS(string deviceOS);
    }
}

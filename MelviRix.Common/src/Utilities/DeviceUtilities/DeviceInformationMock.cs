/*
 * Returns one fixed device identifier, whatever device the code runs on.
 */
namespace MelviRix.Common.Utilities.DeviceUtilities
{
    public class DeviceInformationMock : IDeviceInformation
    {
        public string GetDeviceID()
        {
            return "SampleDeviceID0001";
        }
    }
}

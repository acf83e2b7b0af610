// Stand-in for Plugin.DeviceInfo.CrossDeviceInfo (Xam.Plugin.DeviceInfo): describes the machine it runs on.
using System;
using System.IO;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        private static readonly DeviceInfoImplementation Implementation = new DeviceInfoImplementation();

        public static DeviceInfoImplementation Current
        {
            get { return Implementation; }
        }
    }

    public class DeviceInfoImplementation
    {
        private string _id;

        /// <summary>
        /// An identifier made once and kept in the app's data folder, as a device keeps its own.
        /// </summary>
        public string Id
        {
            get
            {
                // The identifier is made up here: a random GUID saved once to device.id under
                // MELVIRIX_DATA or the temp folder, where the plugin reads the device's own
                // identifier.
                if (_id == null)
                {
                    var folder = Environment.GetEnvironmentVariable("MELVIRIX_DATA");
                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = Path.Combine(Path.GetTempPath(), "MelviRix");
                    }

                    Directory.CreateDirectory(folder);
                    var path = Path.Combine(folder, "device.id");
                    if (!File.Exists(path))
                    {
                        File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    }

                    _id = File.ReadAllText(path).Trim();
                }

                return _id;
            }
        }

        public string Model
        {
            // The machine's name, where the plugin gives the device's model.
            get { return Environment.MachineName; }
        }

        public string Version
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }
    }
}

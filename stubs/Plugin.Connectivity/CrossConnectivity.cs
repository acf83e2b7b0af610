// Stand-in for Plugin.Connectivity.CrossConnectivity (Xam.Plugin.Connectivity): connected unless a test sets it.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private static readonly ConnectivityImplementation Implementation = new ConnectivityImplementation();

        public static bool IsSupported
        {
            get { return true; }
        }

        public static IConnectivity Current
        {
            get { return Implementation; }
        }

        /// <summary>
        /// Lets a test take the device off line (false) or back on line (true).
        /// </summary>
        public static void SetConnected(bool connected)
        {
            Implementation.IsConnected = connected;
        }
    }

    internal class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected { get; set; } = true;
    }
}

/*
 * Reports connectivity through the cross-platform connectivity plugin. IsSupported is checked
 * first, so a platform the plugin can't serve counts as offline and Current is never read there.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace MelviRix.Common.Network
{
    public class NetworkConnectivity : INetworkConnectivity
    {
        public NetworkConnectivity()
        {
        }

        public bool CheckConnection()
        {
            return CrossConnectivity.IsSupported && CrossConnectivity.Current.IsConnected;
        }

        public bool IsInternetAvailable
        {
            get { return CheckConnection(); }
        }
    }
}

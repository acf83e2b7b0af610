/*
 * Connectivity check that always reports online, whatever the device's real network state.
 */
namespace MelviRix.Common.Network
{
    public class NetworkMockConnectivity : INetworkConnectivity
    {
        public bool CheckConnection()
        {
            return true;
        }

        public bool IsInternetAvailable
        {
            get { return CheckConnection(); }
        }
    }
}

namespace MelviRix.Common.Network
{
    /// <summary>
    /// Reports whether a network connection is available before a call is made.
    /// </summary>
    public interface INetworkConnectivity
    {
        bool CheckConnection();

        /// <summary>
        /// The same check as CheckConnection, read as a property by the managers.
        /// </summary>
        bool IsInternetAvailable { get; }
    }
}

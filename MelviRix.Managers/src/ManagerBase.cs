/*
 * Abstract base that gives managers a connectivity source and a service-to-entity mapper, both set
 * through the constructor and exposed as settable properties.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;

namespace MelviRix.Managers
{
	public abstract class ManagerBase : IManagerBase
	{
		public INetworkConnectivity NetworkConnectivity{ get; set; }
		public IServiceEntityMapper Mapper {get;set;}

		public ManagerBase(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper)
		{
            NetworkConnectivity = networkConnectivity;
			Mapper = mapper;
		}

		public bool IsInternetAvailable ()
		{
			// Reads the current NetworkConnectivity on every call, so replacing the property takes
			// effect at once.
			return NetworkConnectivity.IsInternetAvailable;
		}
	}
}

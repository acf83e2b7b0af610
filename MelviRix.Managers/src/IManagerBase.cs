/*
 * Declares the connectivity check that ManagerBase implements for its subclasses.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;

namespace MelviRix.Managers
{
	public interface IManagerBase
	{
		bool IsInternetAvailable ();
	}
}

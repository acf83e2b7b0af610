/*
 * Declares a single parameterless boolean connectivity check, CheckConnection.
 */
namespace MelviRix.Managers
{
	public interface ISampleConnectivity
	{
		bool CheckConnection ();
	}
}

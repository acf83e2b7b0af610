/*
 * Contract that adds a single integer count to the fields inherited from BaseContract.
 */
using MelviRix.APIService.Contracts;

namespace MelviRix.APIService
{
	public class NewPaySlipNotifContract : BaseContract
	{
		//attributes
		public int count { get; set; }
	}
}

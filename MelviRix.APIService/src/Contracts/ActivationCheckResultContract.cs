/*
 * Data holder for a user's name, PIN, device and identifier, plus BaseContract status.
 */
using System;

namespace MelviRix.APIService.Contracts
{
    public class ActivationCheckResultContract : BaseContract
    {
		public string UserName { get; set; }

		public string UserPin { get; set; }

		public string UserDevice { get; set; }

		public string Guid { get; set; }
	}
}

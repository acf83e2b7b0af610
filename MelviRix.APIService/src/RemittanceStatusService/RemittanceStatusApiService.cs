/*
 * Fetches a remittance status by sending the given code as the request and parsing the JSON reply
 * into a RemittanceStatusContract.
 */
using System;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.RemittanceStatus;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace MelviRix.APIService.RemittanceStatusService
{
	public class RemittanceStatusApiService: ApiServiceBase, IRemittanceStatusApiService
	{
		#region IRemittanceStatusApiService implementation

		public async Task<RemittanceStatusContract> GetRemittanceStatus (string code)
		{
			var remittanceStatusContract = new RemittanceStatusContract ();
			var request = string.Format (code, new object[0]);

			var response = await GetRequestAsync (request, true);

			if (response != null) {
				try {
					string responseString = await response.ReadAsStringAsync ();
					remittanceStatusContract = JsonConvert.DeserializeObject<RemittanceStatusContract> (responseString);
				} catch {
					// A failed read or parse keeps the empty contract with StatusCode -1, while a
					// null response returns the empty contract with its default StatusCode.
					remittanceStatusContract.StatusCode = -1;
				}
			}

			return remittanceStatusContract;
		}


		#endregion
	}
}

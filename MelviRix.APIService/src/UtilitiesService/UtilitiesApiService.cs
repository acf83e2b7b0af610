/*
 * Calls the server's ForceUpdate endpoint and deserializes the JSON reply into a UtilitiesEntity.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MelviRix.APIService.Base;
using MelviRix.Entities.Utilities;
using Newtonsoft.Json;

namespace MelviRix.APIService.UtilitiesService
{
	public class UtilitiesApiService : ApiServiceBase, IUtilitiesApiService
	{
		//methods

		public async Task<UtilitiesEntity> CheckIfForceUpdate()
		{
			UtilitiesEntity result = new UtilitiesEntity();

			string url = string.Format("api/ForceUpdate");
			// Null content skips parsing and returns the default entity unchanged.
			var content = await GetRequestAsync(url, false);
			if (content != null)
			{
				try
				{
					string strResponse = await content.ReadAsStringAsync();
					result = JsonConvert.DeserializeObject<UtilitiesEntity>(strResponse);
				}
				catch (Exception)
				{
					// A failure while reading or parsing is reported as StatusCode -1, not as a
					// thrown exception.
					result.StatusCode = -1;
				}
			}
			return result;
		}
	}
}

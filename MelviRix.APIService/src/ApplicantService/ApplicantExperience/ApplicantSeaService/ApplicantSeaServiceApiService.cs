/*
 * Client-side wrappers for five remote endpoints that add, delete, edit, fetch and list an
 * applicant's sea service records. Every method follows the same path: create an empty result
 * contract, POST a payload through the inherited PostRequestAsync, read the returned content as a
 * string and deserialize it with Newtonsoft.Json into that contract type. If PostRequestAsync
 * returns null, the empty contract is returned unchanged. If reading or parsing throws, the empty
 * contract comes back with StatusCode -1. The methods keep no fields of their own, so no call
 * depends on another having run first.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantSeaServiceApiService : ApiServiceBase, IApplicantSeaServiceApiService
	{
		/// <summary>
		/// Posts the entity itself as the request body, where the delete and get methods wrap their
		/// parameters in anonymous objects.
		/// </summary>
		public async Task<ApplicantAddSeaServiceResultContract> AddApplicantSeaService(ApplicantModifySeaServiceEntity content)
		{
            ApplicantAddSeaServiceResultContract contract = new ApplicantAddSeaServiceResultContract();
			string urlController = string.Format("api/SaveApplicantService");

			HttpContent message = await PostRequestAsync(urlController, content);
			if (message != null)
			{
				try
				{
					string stringResult = await message.ReadAsStringAsync();
					contract = JsonConvert.DeserializeObject<ApplicantAddSeaServiceResultContract>(stringResult);
				}
				catch (Exception)
				{
					// The failed assignment never replaced the contract, so callers get the blank
					// instance created at the start, marked only by -1.
					contract.StatusCode = -1;
				}
			}

			return contract;
		}

		public async Task<ApplicantDeleteSeaServiceResultContract> DeleteApplicantSeaService(
			int? id, ApplicantSeaServiceValue CurrentValue)
		{
            ApplicantDeleteSeaServiceResultContract contract = new ApplicantDeleteSeaServiceResultContract();
			string urlController = string.Format("api/DeleteApplicantService");

			// id.Value throws InvalidOperationException when id is null, before any request is
			// sent and outside the try, so the exception reaches the caller. With id 7 the body
			// serializes as {"id":7,"CurrentValue":{...}}.
			var content = new { id = id.Value, CurrentValue = CurrentValue };

			HttpContent message = await PostRequestAsync(urlController, content);
			if (message != null)
			{
				try
				{
					string stringResult = await message.ReadAsStringAsync();
					contract = JsonConvert.DeserializeObject<ApplicantDeleteSeaServiceResultContract>(stringResult);
				}
				catch (Exception)
				{
					contract.StatusCode = -1;
				}
			}

			return contract;
		}

		/// <summary>
		/// Same body shape as AddApplicantSeaService; only the endpoint and result type differ.
		/// </summary>
		public async Task<ApplicantEditSeaServiceResultContract> EditApplicantSeaService(ApplicantModifySeaServiceEntity content)
		{
            ApplicantEditSeaServiceResultContract contract = new ApplicantEditSeaServiceResultContract();
			string urlController = string.Format("api/UpdateApplicantService");

			HttpContent message = await PostRequestAsync(urlController, content);
			if (message != null)
			{
				try
				{
					string stringResult = await message.ReadAsStringAsync();
					contract = JsonConvert.DeserializeObject<ApplicantEditSeaServiceResultContract>(stringResult);
				}
				catch (Exception)
				{
					contract.StatusCode = -1;
				}
			}

			return contract;
		}

		public async Task<ApplicantSeaServiceDetailContract> GetApplicantSeaServiceDetail(int? id)
		{
            ApplicantSeaServiceDetailContract contract = new ApplicantSeaServiceDetailContract();
			string urlController = string.Format("api/GetApplicantService");

			// A null id throws here, before the request, just as in DeleteApplicantSeaService.
			var content = new { id = id.Value };

			HttpContent message = await PostRequestAsync(urlController, content);
			if (message != null)
			{
				try
				{
					string stringResult = await message.ReadAsStringAsync();
					contract = JsonConvert.DeserializeObject<ApplicantSeaServiceDetailContract>(stringResult);
				}
				catch (Exception)
				{
					contract.StatusCode = -1;
				}
			}

			return contract;
		}

		public async Task<ApplicantRootSeaServicesContract> GetApplicantSeaServices(int RowId, int RecordCount)
		{
            ApplicantRootSeaServicesContract contract = new ApplicantRootSeaServicesContract();
			string urlController = string.Format("api/GetServiceListPerApplicant");

			// The property names set the JSON keys, so RowId 0 and RecordCount 20 send
			// {"rowId":0,"recordCount":20}.
			var content = new { rowId = RowId, recordCount = RecordCount };

			HttpContent message = await PostRequestAsync(urlController, content);
			if (message != null)
			{
				try
				{
					string stringResult = await message.ReadAsStringAsync();
					contract = JsonConvert.DeserializeObject<ApplicantRootSeaServicesContract>(stringResult);
				}
				catch (Exception)
				{
					contract.StatusCode = -1;
				}
			}

			return contract;
		}
    }
}

/*
 * Fetches sea service records by posting small anonymous request objects through the base class's
 * PostRequestAsync and deserializing the JSON reply with Newtonsoft.Json. Each method first builds
 * a new contract, so a null response or a failed read or parse still returns a non-null object.
 * Only the detail call flags failures, setting StatusCode to -1.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.SeafarerExperienceService
{
    public class NonSOLTAZOSeafarerExperienceApiService : ApiServiceBase, INonSOLTAZOSeafarerExperienceApiService
    {
        #region INonSOLTAZOSeafarerExperienceApiService Interface Methods

        public async Task<NonSOLTAZOSeaServiceDetailContract> GetSeaServiceDetail(string username, int nonSOLTAZOServiceId)
        {
            NonSOLTAZOSeaServiceDetailContract nonSOLTAZOSeaServiceDetailContract = new NonSOLTAZOSeaServiceDetailContract();

            var url = $"api/NonSOLTAZOService";

            #region Create Request 
            var nonSOLTAZOSeafarerInputs = new
            {
                NonSOLTAZOServiceId = nonSOLTAZOServiceId
            };
            #endregion

            var response = await PostRequestAsync(url, nonSOLTAZOSeafarerInputs);
            if (response != null)
            {
                try
                {
                    string responseString = await response.ReadAsStringAsync();
                    // A body that is the literal JSON null deserializes to null, and that null is
                    // returned as is.
                    nonSOLTAZOSeaServiceDetailContract = JsonConvert.DeserializeObject<NonSOLTAZOSeaServiceDetailContract>(responseString);
                }
                catch (Exception)
                {
                    // Reached when reading or deserializing throws. The assignment above never
                    // completed, so this marks the empty contract created at the top, not partial
                    // data.
                    nonSOLTAZOSeaServiceDetailContract.StatusCode = -1;
                }
            }

            return nonSOLTAZOSeaServiceDetailContract;
        }

        /// <summary>
        /// rowId is sent as StartPosition, and recordCount is sent unchanged as RecordCount.
        /// </summary>
        public async Task<NonSOLTAZOSeaServicesRootContract> GetSeaServices(string username, int rowId, int recordCount)
        {
            NonSOLTAZOSeaServicesRootContract nonSOLTAZOSeaServicesRootContract = new NonSOLTAZOSeaServicesRootContract();

            var url = $"api/NonSOLTAZOServices";

            #region Create Request 
            var nonSOLTAZOSeafarerInputs = new
            {
                StartPosition = rowId,
                RecordCount = recordCount
            };
            #endregion

            var response = await PostRequestAsync(url, nonSOLTAZOSeafarerInputs);
            if (response != null)
            {
                try
                {
                    string responseString = await response.ReadAsStringAsync();
                    nonSOLTAZOSeaServicesRootContract = JsonConvert.DeserializeObject<NonSOLTAZOSeaServicesRootContract>(responseString);
                }
                catch (Exception)
                {
                    //ignored
                }
            }

            // Unlike the detail call, a failure here sets no status code, so the caller gets the
            // same empty root contract as for a null response.
            return nonSOLTAZOSeaServicesRootContract;
        }
        #endregion
    }
}

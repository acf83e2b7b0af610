/*
 * Fetches a user's non-SOLTAZO sea service records, either one detail or a paged list, through an
 * injected API service. Results are mapped from contracts to entities with the inherited Mapper.
 * Both methods return a non-null entity whose StatusCode is normalised. Connectivity is checked
 * first through the base class: when offline the service is not called and code 2 is returned. Any
 * exception yields code 3.
 */
using MelviRix.APIService.SeafarerExperienceService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.SeafarerSeaService;
using System;
using System.Threading.Tasks;



namespace MelviRix.Managers.SeafarerSeaService
{
    public class NonSOLTAZOSeafarerSeaServiceManager : ManagerBase, INonSOLTAZOSeafarerSeaServiceManager
    {
        /// <summary>
        /// Assigned once in the constructor and used as the only data source by both methods.
        /// </summary>
        INonSOLTAZOSeafarerExperienceApiService _seafarerExperienceService;

        /// <summary>
        /// Connectivity and mapper go to ManagerBase, which supplies IsInternetAvailable and Mapper
        /// to the methods below.
        /// </summary>
        public NonSOLTAZOSeafarerSeaServiceManager(INonSOLTAZOSeafarerExperienceApiService seafarerExperienceService, INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper) : base(networkConnectivity, mapper)
        {
            _seafarerExperienceService = seafarerExperienceService;
        }

        /// <summary>
        /// Reply codes 100 and 401 survive and any other becomes 0. For example, a mapped 500
        /// becomes 0 with an empty Message but keeps its other fields.
        /// </summary>
        public async Task<NonSOLTAZOSeaServiceDetailEntity> GetSeaServiceDetail(string Username, int nonSOLTAZOServiceID)
        {

            // Created up front so the offline and exception branches have an entity to stamp a
            // code onto.
            NonSOLTAZOSeaServiceDetailEntity seaServiceDetail = new NonSOLTAZOSeaServiceDetailEntity();
            // This placeholder is replaced by the awaited reply before it is read.
            MelviRix.APIService.Contracts.SeafarerSeaService.NonSOLTAZOSeaServiceDetailContract seaServiceDetailObj = new MelviRix.APIService.Contracts.SeafarerSeaService.NonSOLTAZOSeaServiceDetailContract();
            try
            {
                if (IsInternetAvailable())
                {
                    seaServiceDetailObj = await _seafarerExperienceService
                         .GetSeaServiceDetail(Username, nonSOLTAZOServiceID);

                    seaServiceDetail = Mapper.Map<NonSOLTAZOSeaServiceDetailEntity>(seaServiceDetailObj);

                    // A null map result means the service sent nothing usable; 4 marks missing
                    // data.
                    if (seaServiceDetail == null)
                    {
                        seaServiceDetail = new NonSOLTAZOSeaServiceDetailEntity();
                        seaServiceDetail.StatusCode = 4;
                    }
                    else if (seaServiceDetail.StatusCode == 401)
                    {
                        // The entity is rebuilt empty, so nothing from an unauthorised reply
                        // reaches the caller except code 401.
                        seaServiceDetail = new NonSOLTAZOSeaServiceDetailEntity();
                        seaServiceDetail.StatusCode = 401;
                    }
                    else if(seaServiceDetail != null && seaServiceDetail.StatusCode != 100)
                    {
                        // Code 100 skips this branch and keeps its Message. Here only the code and
                        // message are reset, not the mapped data.
                        seaServiceDetail.StatusCode = 0;
                        seaServiceDetail.Message = string.Empty;
                    }
                }
                else
                {
                    // 2 marks no connection; the service is not called.
                    seaServiceDetail.StatusCode = 2;
                }
            }
            catch (Exception ex)
            {
                // If the service call or mapping throws, this is still the empty entity from the
                // start, so only code 3 is returned.
                seaServiceDetail.StatusCode = 3;
            }

            return seaServiceDetail;
        }

        /// <summary>
        /// RowId and RecordCount page the list and are passed through unchanged.
        /// </summary>
        public async Task<NonSOLTAZOSeaServicesRootEntity> GetSeaServices(string Username, int RowId, int RecordCount)
        {
            // Pre-created so the offline and exception branches can return it with just a status
            // code.
            NonSOLTAZOSeaServicesRootEntity returnValue = new NonSOLTAZOSeaServicesRootEntity();
            MelviRix.APIService.Contracts.SeafarerSeaService.NonSOLTAZOSeaServicesRootContract returnContractValue = new MelviRix.APIService.Contracts.SeafarerSeaService.NonSOLTAZOSeaServicesRootContract();
            try
            {
                if (IsInternetAvailable())
                {

                    returnContractValue = await _seafarerExperienceService
                         .GetSeaServices(Username, RowId, RecordCount);
                    // A null reply is swapped for an empty contract with zero services, so mapping
                    // still yields an entity instead of failing.
                    if (returnContractValue == null)
                    {
                        returnContractValue = new MelviRix.APIService.Contracts.SeafarerSeaService.NonSOLTAZOSeaServicesRootContract();
                        returnContractValue.TotalServices = 0;
                    }
                    returnValue = Mapper.Map<NonSOLTAZOSeaServicesRootEntity>(returnContractValue);
                    // Guards against the mapper returning null; that case is reported as error 3.
                    if (returnValue == null)
                    {
                        returnValue = new NonSOLTAZOSeaServicesRootEntity();
                        returnValue.StatusCode = 3;
                        // Returning here skips the code folding and message clearing below.
                        return returnValue;
                    }

                    // Any code other than 401 or 100 is folded into 0, so callers only see 100,
                    // 401, 0, or the local codes 2 and 3. The message is always cleared on a
                    // connected call.
                    if (returnValue.StatusCode == 401)
                    {
                        returnValue.StatusCode = 401;
                    }
                    else if (returnValue.StatusCode != 100)
                    {
                        returnValue.StatusCode = 0;
                    }
                    returnValue.Message = string.Empty;
                }
                else
                {
                    // The offline result carries no services, only code 2.
                    returnValue.StatusCode = 2;
                }
            }
            catch (Exception ex)
            {
                // A throw from the service or the mapper leaves the starting empty entity,
                // returned with code 3.
                returnValue.StatusCode = 3;
            }
            return returnValue;
        }

    }
}

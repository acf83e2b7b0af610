using MelviRix.APIService.Contracts.SeafarerSeaService;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.SeafarerExperienceService
{
    /// <summary>
    /// Sea service records kept outside SOLTAZO, fetched one page at a time.
    /// </summary>
    public interface INonSOLTAZOSeafarerExperienceApiService
    {
        /// <summary>
        /// rowId and recordCount page the results.
        /// </summary>
        Task<NonSOLTAZOSeaServicesRootContract> GetSeaServices(string username, Int32 rowId, Int32 recordCount);
        Task<NonSOLTAZOSeaServiceDetailContract> GetSeaServiceDetail(string username, Int32 nonSOLTAZOServiceId);
    }
}

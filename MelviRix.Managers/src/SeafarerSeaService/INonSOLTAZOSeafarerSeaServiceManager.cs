using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;
using System.Threading.Tasks;

namespace MelviRix.Managers.SeafarerSeaService
{
    /// <summary>
    /// Sea service list and detail for this service variant, which is kept as a separate interface
    /// from ISeafarerSeaServiceManager.
    /// </summary>
    public interface INonSOLTAZOSeafarerSeaServiceManager
    {
        /// <summary>
        /// Gets the sea services.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <param name="recordCount">The record count.</param>
        /// <returns></returns>
        Task<NonSOLTAZOSeaServicesRootEntity> GetSeaServices(string username, int rowId, int recordCount);

        /// <summary>
        /// Gets the sea service detail.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="serviceID">The service identifier.</param>
        /// <returns></returns>
        Task<NonSOLTAZOSeaServiceDetailEntity> GetSeaServiceDetail(string username, int serviceID);
    }
}

using MelviRix.Entities;
using MelviRix.Entities.HomeAllotment;
using MelviRix.Entities.HomeAllotment.AddHomeAllottee;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using MelviRix.Entities.Models.HomeAllotment;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.Managers.Payroll.HomeAllotment
{
    /// <summary>
    /// Home allotment summary, detail, and allottee add, update and delete. The Username parameters
    /// are capitalised as the code has them.
    /// </summary>
    public interface IHomeAllotmentManager
    {
        /// <summary>
        /// Homes the allotments.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <returns></returns>
        Task<List<HomeAllotmentSummaryEntity>> HomeAllotments(string Username);

        /// <summary>
        /// Homes the allotment detailed.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="alloteeID">The allotee identifier.</param>
        /// <returns></returns>
        Task<HomeAllotmentDetailedEntity> HomeAllotmentDetailed(string Username, int alloteeID);


        /// <summary>
        /// Gets the allottee item without allottee identifier.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <returns></returns>
        Task<HomeAllotmentSelfDetailedEntity> GetAllotteeItemsWithoutAllotteeID(string Username, int? allotteeID, bool IsSelfAllottee);

        /// <summary>
        /// Gets the allottee item with allottee identifier.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="allotteeID">The allotee identifier.</param>
        /// <returns></returns>
        Task<HomeAllotmentAllotteeItemEntity> GetAllotteeItemsWithAllotteeID(string Username, int allotteeID);


        /// <summary>
        /// Adds the allottee.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        Task<HomeAllotmentAddResultEntity> AddAllottee(HomeAllotmentAddModel content);


        /// <summary>
        /// Deletes the allottee.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="allotteeID">The allotee identifier.</param>
        /// <returns></returns>
        Task<HomeAllotmentDeleteResultEntity> DeleteAllottee(string Username, int allotteeID);


        /// <summary>
        /// Updates the allottee.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        Task<HomeAllotmentUpdateResultEntity> UpdateAllottee(HomeAllotmentUpdateModel content);
    }
}

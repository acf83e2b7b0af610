/*
 * Declares the calls for managing home allotments, each keyed by user name: a summary list, a
 * detailed view per allottee, two item lookups, and adding, updating and deleting an allottee. Add
 * and update take entity models, while reads and deletes take the user name and an allottee id.
 */
using MelviRix.APIService.Contracts.HomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using MelviRix.Entities.Models.HomeAllotment;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.APIService.PayrollService.HomeAllotmentService
{
    public interface IHomeAllotmentApiService
    {
        Task<List<HomeAllotmentSummaryContract>> HomeAllotments(string Username);
        Task<HomeAllotmentDetailedContract> HomeAllotmentDetailed(string Username, int alloteeID);
        /// <summary>
        /// Unlike the other lookups, this one takes a nullable allottee id together with the
        /// IsSelfAllottee flag.
        /// </summary>
        Task<HomeAllotmentSelfDetailedContract> GetAllotteeItemsWithoutAllotteeID(string Username, int? alloteeID, Boolean IsSelfAllottee);
        Task<HomeAllotmentAllotteeItemContract> GetAllotteeItemsWithAllotteeID(string Username, int allotteeID);
        Task<HomeAllotmentAddResultContract> AddAllottee(HomeAllotmentAddModel content);

        Task<HomeAllotmentDeleteResultContract> DeleteAllottee(string Username, int allotteeID);

        Task<HomeAllotmentUpdateResultContract> UpdateAllottee(HomeAllotmentUpdateModel content);
    }
}

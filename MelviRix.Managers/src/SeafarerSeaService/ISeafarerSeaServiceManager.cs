using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.SeafarerSeaService
{
    /// <summary>
    /// Sea service records, plus the counts and seen flags that feed notifications. The count
    /// getters take no username, so the current user comes from elsewhere.
    /// </summary>
    public interface ISeafarerSeaServiceManager
    {
        /// <summary>
        /// Gets the sea services.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="ServiceType">Type of the service.</param>
        /// <param name="RowId">The row identifier.</param>
        /// <param name="RecordCount">The record count.</param>
        /// <returns></returns>
        Task<SeaServicesRootEntity> GetSeaServices(string Username, string ServiceType, int RowId, int RecordCount);

        /// <summary>
        /// Gets the sea service detail.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="ServiceID">The service identifier.</param>
        /// <returns></returns>
        Task<SeaServiceDetailEntity> GetSeaServiceDetail(string Username, int ServiceID);

        /// <summary>
        /// Gets the services count.
        /// </summary>
        /// <returns></returns>
        Task<SeaServiceStatusesEntity> GetServicesCount();

        /// <summary>
        /// Gets the payroll count.
        /// </summary>
        /// <returns></returns>
        Task<NewPaySlipNotifEntity> GetPayrollCount();

        /// <summary>
        /// Gets the planned services count per user.
        /// </summary>
        /// <returns></returns>
        Task<PlannedServiceCountEntity> GetPlannedServicesCountPerUser();

        /// <summary>
        /// Gets the planned course count per user.
        /// </summary>
        /// <returns></returns>
        Task<PlannedCourseCountEntity> GetPlannedCourseCountPerUser();

        /// <summary>
        /// Gets the new documents count.
        /// </summary>
        /// <returns></returns>
        Task<NewDocumentsCountEntity> GetNewDocumentsCount();

        /// <summary>
        /// Tags the course as seen.
        /// </summary>
        /// <param name="courseID">The course identifier.</param>
        /// <returns></returns>
        Task<TagCourseSeenEntity> TagCourseAsSeen(string courseID);

        /// <summary>
        /// Tags the service as seen.
        /// </summary>
        /// <param name="courseID">The course identifier.</param>
        /// <returns></returns>
        Task<TagServiceEntity> TagServiceAsSeen(string courseID);
    }
}

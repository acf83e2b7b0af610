/*
 * Declares calls for sea service records and several per-user counters. It reads sea services,
 * filtered by a service type string with a row id and record count, and their detail. It also
 * counts services, payslips, planned services, planned courses and new documents, and tags a
 * course or a service as seen. All members are asynchronous.
 */
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.SeafarerExperienceService
{
    public interface ISeafarerExperienceApiService
    {
        Task<SeaServicesRootContract> GetSeaServices(string Username, string ServiceType, Int32 RowId, Int32 RecordCount);
        Task<SeaServiceDetailContract> GetSeaServiceDetail(string Username, Int32 ServiceID);
        Task<SeaServiceStatusesContract> GetServicesCount();
        Task<NewPaySlipNotifContract> GetPayrollCount();

        Task<PlannedServiceCountContract> GetPlannedServicesCountPerUser();
        Task<PlannedCourseCountContract> GetPlannedCourseCountPerUser();
        Task<NewDocumentsCountContract> GetNewDocumentsCount();
        Task<TagCourseContract> TagCourseAsSeen(string courseID);
        Task<TagServiceContract> TagServiceAsSeen(string courseID);
    }
}

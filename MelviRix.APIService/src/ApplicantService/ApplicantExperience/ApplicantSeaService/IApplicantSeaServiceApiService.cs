/*
 * Declares list, detail, add, edit and delete calls for an applicant's sea service records. Add
 * and edit share one modify entity. Detail and delete take a nullable id. Delete also passes the
 * current value, a type from the logging models. Each call has its own result contract.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.Models.Logging.Applicant;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantSeaService
{
    public interface IApplicantSeaServiceApiService
    {
        Task<ApplicantRootSeaServicesContract> GetApplicantSeaServices(int RowId, int RecordCount);
        Task<ApplicantSeaServiceDetailContract> GetApplicantSeaServiceDetail(int? id);
        Task<ApplicantAddSeaServiceResultContract> AddApplicantSeaService(ApplicantModifySeaServiceEntity content);
        Task<ApplicantEditSeaServiceResultContract> EditApplicantSeaService(ApplicantModifySeaServiceEntity content);
        Task<ApplicantDeleteSeaServiceResultContract> DeleteApplicantSeaService(int? id,ApplicantSeaServiceValue CurrentValue);
    }
}

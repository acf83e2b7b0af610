/*
 * Declares asynchronous list, detail, add, edit and delete calls for an applicant's sea-service
 * records. It follows the on-shore experience contract: one shared modify entity for add and edit,
 * and a delete that takes a nullable id plus an ApplicantSeaServiceValue.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.Models.Logging.Applicant;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantSeaService
{
    public interface IApplicantSeaServiceManager
    {
        Task<ApplicantRootSeaServicesEntity> GetApplicantSeaServices(int RowId, int RecordCount);

        Task<ApplicantSeaServiceDetailEntity> GetApplicantSeaServiceDetail(int? id);

        Task<ApplicantAddSeaServiceResultEntity> AddApplicantSeaService(ApplicantModifySeaServiceEntity content);

        Task<ApplicantEditSeaServiceResultEntity> EditApplicantSeaService(ApplicantModifySeaServiceEntity content);

        Task<ApplicantDeleteSeaServiceResultEntity> DeleteApplicantSeaService(int? id, ApplicantSeaServiceValue CurrentValue);
    }
}

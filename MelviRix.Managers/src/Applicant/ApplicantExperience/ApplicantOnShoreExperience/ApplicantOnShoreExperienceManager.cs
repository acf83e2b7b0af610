/*
 * Routes on-shore experience add, edit, delete, detail and list requests to the on-shore
 * experience API service and returns entities mapped from its result contracts. Each method first
 * calls IsInternetAvailable; if online it awaits the API call and maps the contract with Mapper,
 * and if offline it returns a fresh entity with status code 2. The add, edit and delete methods
 * set StatusCode directly, while the detail and list methods use response.StatusCode. The detail
 * and list methods also replace a null mapping result with a fresh entity carrying status 4, and
 * the detail method rewrites a 401 result.
 */
using MelviRix.APIService.CommonApiServices;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Models.Logging.Applicant;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreExperienceManager : ManagerBase, IApplicantOnShoreExperienceManager
    {

        private ICommonApiService _commonApiService;
        private IApplicantOnShoreExperienceApiService _applicantOnShoreExperienceApiService;

        public ApplicantOnShoreExperienceManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper,
         ICommonApiService commonApiService,
         IApplicantOnShoreExperienceApiService applicantOnShoreExperienceApiService)
            : base(networkConnectivity, mapper)
        {
            _commonApiService = commonApiService;
            _applicantOnShoreExperienceApiService = applicantOnShoreExperienceApiService;
        }


        #region IApplicantOnShoreExperienceManager implementation

        public async Task<ApplicantAddOnShoreExperienceResultEntity> AddApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content)
        {
            var entity = new ApplicantAddOnShoreExperienceResultEntity();
            var result = new ApplicantAddOnShoreExperienceResultContract();

            // When offline, no API call is made, so the caller gets a default entity whose only
            // set value is StatusCode 2.
            if (IsInternetAvailable())
            {
                result = await _applicantOnShoreExperienceApiService.AddApplicantOnShoreExperience(content);
                // The mapped object replaces the local entity, so on the online path the returned
                // status and data are whatever mapping produced from the contract.
                entity = Mapper.Map<ApplicantAddOnShoreExperienceResultEntity>(result);

            }
            else
                entity.StatusCode = 2;
            return entity;

        }
        public async Task<ApplicantDeleteOnShoreExperienceResultEntity> DeleteApplicantOnShoreExperience(int? id,ApplicantOnShoreServiceValue CurrentValue)
        {
            var entity = new ApplicantDeleteOnShoreExperienceResultEntity();
            var result = new ApplicantDeleteOnShoreExperienceResultContract();
            if (IsInternetAvailable())
            {
                // The nullable id and CurrentValue are passed to the API service unchanged, with
                // no null check here.
                result = await _applicantOnShoreExperienceApiService.DeleteApplicantOnShoreExperience(id,CurrentValue);
                entity = Mapper.Map<ApplicantDeleteOnShoreExperienceResultEntity>(result);

            }
            else
                entity.StatusCode = 2;
            return entity;

        }

        public async Task<ApplicantEditOnShoreExperienceResultEntity> EditApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content)
        {
            var entity = new ApplicantEditOnShoreExperienceResultEntity();
            var result = new ApplicantEditOnShoreExperienceResultContract();

            if (IsInternetAvailable())
            {
                result = await _applicantOnShoreExperienceApiService.EditApplicantOnShoreExperience(content);
                entity = Mapper.Map<ApplicantEditOnShoreExperienceResultEntity>(result);

            }
            else
                entity.StatusCode = 2;
            return entity;

        }

        public async Task<ApplicantOnShoreDetailEntity> GetApplicantOnShoreExperienceDetail(int? id)
        {
            var entity = new ApplicantOnShoreDetailEntity();
            var result = new ApplicantOnShoreDetailContract();

            if (IsInternetAvailable())
            {
                result = await _applicantOnShoreExperienceApiService.GetApplicantOnShoreExperienceDetail(id);
                entity = Mapper.Map<ApplicantOnShoreDetailEntity>(result);

            }
            else
                entity.response.StatusCode = 2;
            // Only the online path can leave entity null, because offline the entity was created
            // locally. For example, if mapping returns null, the caller gets a new entity with
            // response.StatusCode 4.
            if (entity == null)
            {
                entity = new ApplicantOnShoreDetailEntity();
                entity.response.StatusCode = 4;

            }
            else if (entity.StatusCode == 401)
            {
                entity = new ApplicantOnShoreDetailEntity();
                entity.response.StatusCode = 401;
            }
            return entity;

        }

        public async Task<ApplicantRootOnShoreExperiencesEntity> GetApplicantOnShoreExperiences(int RowId, int RecordCount)
        {
            var entity = new ApplicantRootOnShoreExperiencesEntity();
            var result = new ApplicantRootOnShoreExperiencesContract();

            if (IsInternetAvailable())
            {
                // RowId and RecordCount are forwarded unchanged, with no range check in this
                // method.
                result = await _applicantOnShoreExperienceApiService.GetApplicantOnShoreExperiences(RowId, RecordCount);
                entity = Mapper.Map<ApplicantRootOnShoreExperiencesEntity>(result);

            }
            else
                entity.response.StatusCode = 2;
            // Unlike the detail method, this method has no 401 branch, so a mapped 401 result is
            // returned as mapped.
            if (entity == null)
            {
                entity = new ApplicantRootOnShoreExperiencesEntity();
                entity.response.StatusCode = 4;

            }
            return entity;

        }



        #endregion

    }
}

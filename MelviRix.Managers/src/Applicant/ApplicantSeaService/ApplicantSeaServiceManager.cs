/*
 * Performs an applicant's sea-service operations (list, detail, add, edit, delete) through a
 * remote API service. Each method first checks connectivity through the base class. When online it
 * awaits the API call and converts the raw result to an entity with the shared mapper. When
 * offline it returns a freshly built entity marked with status code 2. The methods share only the
 * injected dependencies, so they can be called in any order.
 */
using MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantSeaService;
using MelviRix.APIService.CommonApiServices;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.Models.Logging.Applicant;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantSeaService
{
    public class ApplicantSeaServiceManager : ManagerBase, IApplicantSeaServiceManager
    {
        /// <summary>
        /// Every public method delegates to this service exactly once, and only when the
        /// connectivity check passes.
        /// </summary>
        readonly IApplicantSeaServiceApiService _ApplicantSeaServiceApiService;
        readonly ICommonApiService _commonApiService;

        public ApplicantSeaServiceManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper,
            IApplicantSeaServiceApiService ApplicantSeaServiceApiService, ICommonApiService commonApiService) : base(networkConnectivity, mapper)
        {
            _ApplicantSeaServiceApiService = ApplicantSeaServiceApiService;
            _commonApiService = commonApiService;
        }

        /// <summary>
        /// RowId and RecordCount are forwarded unchanged. Setting response.StatusCode on a freshly
        /// constructed entity relies on that entity already having a non-null response object.
        /// </summary>
        public async Task<ApplicantRootSeaServicesEntity> GetApplicantSeaServices(int RowId, int RecordCount)
        {
            var result = new ApplicantRootSeaServicesEntity();

            if (IsInternetAvailable())
            {
                var apiResult = await _ApplicantSeaServiceApiService.GetApplicantSeaServices(RowId, RecordCount);
                result = Mapper.Map<ApplicantRootSeaServicesEntity>(apiResult);
            }
            else
            {
                result.response.StatusCode = 2;
            }

            // This guard means the method never returns null. A null mapping result becomes a
            // blank entity with no status code set.
            if (result == null)
                result = new ApplicantRootSeaServicesEntity();

            return result;
        }

        public async Task<ApplicantSeaServiceDetailEntity> GetApplicantSeaServiceDetail(int? id)
        {
            ApplicantSeaServiceDetailEntity result = new ApplicantSeaServiceDetailEntity();

            if (IsInternetAvailable())
            {
                var apiResult = await _ApplicantSeaServiceApiService.GetApplicantSeaServiceDetail(id);
                result = Mapper.Map<ApplicantSeaServiceDetailEntity>(apiResult);
            }
            else
            {
                result.response.StatusCode = 2;
            }

            // The mapped result is normalised here. Null becomes a blank entity with
            // response.StatusCode 4. An entity whose own StatusCode is 401 is replaced by a blank
            // one carrying 401 on response.StatusCode, so any mapped data is dropped. Example: a
            // mapped entity with StatusCode 401 returns as an empty entity with
            // response.StatusCode 401.
            if (result == null)
            {
                result = new ApplicantSeaServiceDetailEntity();
                result.response.StatusCode = 4;
            }
            else if (result.StatusCode == 401)
            {
                result = new ApplicantSeaServiceDetailEntity();
                result.response.StatusCode = 401;
            }

            return result;
        }

        public async Task<ApplicantAddSeaServiceResultEntity> AddApplicantSeaService(ApplicantModifySeaServiceEntity content)
        {
            ApplicantAddSeaServiceResultEntity result = new ApplicantAddSeaServiceResultEntity();

            if (IsInternetAvailable())
            {
                var apiResult = await _ApplicantSeaServiceApiService.AddApplicantSeaService(content);
                result = Mapper.Map<ApplicantAddSeaServiceResultEntity>(apiResult);
            }
            else
            {
                // The write methods record offline status 2 on the entity's own StatusCode, not on
                // response.StatusCode, so callers must read that property. They also return the
                // mapping result without a null check.
                result.StatusCode = 2;
            }

            return result;
        }

        public async Task<ApplicantEditSeaServiceResultEntity> EditApplicantSeaService(ApplicantModifySeaServiceEntity content)
        {
            ApplicantEditSeaServiceResultEntity result = new ApplicantEditSeaServiceResultEntity();

            if (IsInternetAvailable())
            {
                var apiResult = await _ApplicantSeaServiceApiService.EditApplicantSeaService(content);
                result = Mapper.Map<ApplicantEditSeaServiceResultEntity>(apiResult);
            }
            else
            {
                result.StatusCode = 2;
            }

            return result;
        }

        /// <summary>
        /// The id and the current value are passed to the API service together, and its result is
        /// mapped like the other writes.
        /// </summary>
        public async Task<ApplicantDeleteSeaServiceResultEntity> DeleteApplicantSeaService(int? id, ApplicantSeaServiceValue CurrentValue)
        {
            ApplicantDeleteSeaServiceResultEntity result = new ApplicantDeleteSeaServiceResultEntity();

            if (IsInternetAvailable())
            {
                var apiResult = await _ApplicantSeaServiceApiService.DeleteApplicantSeaService(id, CurrentValue);
                result = Mapper.Map<ApplicantDeleteSeaServiceResultEntity>(apiResult);
            }
            else
            {
                result.StatusCode = 2;
            }

            return result;
        }
    }
}

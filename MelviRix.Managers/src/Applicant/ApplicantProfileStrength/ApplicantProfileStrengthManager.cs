/*
 * Fetches the applicant's profile strength through the API service when the base class reports
 * connectivity, then maps the returned contract onto an entity with the mapper held by the base
 * class. When offline, no request is made. Instead a new entity is returned carrying only a status
 * code, so this path hands back a result rather than throwing.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength;

namespace MelviRix.Managers.Applicant.ApplicantProfileStrength
{
    public class ApplicantProfileStrengthManager : ManagerBase, IApplicantProfileStrengthManager
    {
        private readonly IApplicantProfileStrengthApiService _applicantProfileStrengthApiService;

        public ApplicantProfileStrengthManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper,
            IApplicantProfileStrengthApiService applicantProfileStrengthApiService) : base(networkConnectivity, mapper)
        {
            this._applicantProfileStrengthApiService = applicantProfileStrengthApiService;
        }

        /// <summary>
        /// Takes no applicant identifier, so whatever the API service does to pick the applicant
        /// decides which profile is returned.
        /// </summary>
        public async Task<ApplicantProfileStrengthEntity> GetProfileStrength()
        {
            var profileStrengthEntity = new ApplicantProfileStrengthEntity();

            var applicantProfileStrengthApiResponse = new ApplicantProfileStrengthContract();

            if (IsInternetAvailable())
            {
                applicantProfileStrengthApiResponse = await _applicantProfileStrengthApiService.GetProfileStrength();

                profileStrengthEntity = Mapper.Map<ApplicantProfileStrengthEntity>(applicantProfileStrengthApiResponse);
            }
            else
            {
                // The offline case is marked only by this StatusCode value.
                // BankAccountManager.GetBankAccountDetails uses -1 for the same case, so callers
                // must check each manager's own value.
                profileStrengthEntity.StatusCode = 2;
            }


            return profileStrengthEntity;
        }
    }
}

/*
 * Sends an ApplicantCreationEntity to one of three API-service calls and turns the server reply
 * into an ApplicantCreationResultEntity. Each method first runs the inherited connectivity check.
 * When online, it awaits the service, maps the returned contract through the inherited Mapper and
 * rewrites StatusCode. When offline, it skips the service and returns a fresh entity that carries
 * only NoInternetConnection. Success passes through unchanged, one method-specific server code is
 * moved into a screen-specific enum, and every other code collapses to Failed, so callers only
 * have a few outcomes to handle.
 */
using MelviRix.APIService.ApplicantService.ApplicantCreationService;
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantCreation;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantCreation
{
    public class ApplicantCreationManager : ManagerBase, IApplicantCreationManager
    {
        /// <summary>
        /// Assigned only in the constructor; every method reaches the server through it.
        /// </summary>
        private IApplicantCreationApiService _applicantCreationApiService;

        public ApplicantCreationManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper, IApplicantCreationApiService applicantCreationApiService) : base(networkConnectivity, mapper)
        {
            this._applicantCreationApiService = applicantCreationApiService;
        }

        /// <summary>
        /// Worked case: a server code equal to
        /// ApplicantVerificationCodeInvalidMaxFailedAttemptsReached comes back as
        /// ApplicantCreateStatusCodes.VerificationCodeInvalidMaxFailedAttemptsReached, while any
        /// other non-success code, even ApplicantInputtedEmailAlreadyExisted, comes back as Failed.
        /// </summary>
        public async Task<ApplicantCreationResultEntity> SaveApplicant(ApplicantCreationEntity applicantCreationEntity)
        {
            var entity = new ApplicantCreationResultEntity();
            var contract = new ApplicantCreationResultContract();

            // When offline the service is never called, and the default-constructed entity is
            // returned with only StatusCode set.
            if (IsInternetAvailable())
            {
                contract = await _applicantCreationApiService.SaveApplicant(applicantCreationEntity);
                // The mapped entity replaces the empty one above, so on the online path every
                // field comes from the server contract.
                entity = Mapper.Map<ApplicantCreationResultEntity>(contract);

                if (entity.StatusCode == (int)StatusCodesEnum.Success)
                {

                }
                else
                {
                    switch (entity.StatusCode)
                    {
                        case (int)StatusCodesEnum.ApplicantVerificationCodeInvalidMaxFailedAttemptsReached:
                            // From here the int belongs to ApplicantCreateStatusCodes, so callers
                            // must compare it against that enum rather than StatusCodesEnum.
                            entity.StatusCode = (int)ApplicantCreateStatusCodes.VerificationCodeInvalidMaxFailedAttemptsReached;
                            break;
                        default:
                            entity.StatusCode = (int)StatusCodesEnum.Failed;
                            break;
                    }
                }
            }
            else
                entity.StatusCode = (int)StatusCodesEnum.NoInternetConnection;

            return entity;
        }

        /// <summary>
        /// Same flow as SaveApplicant, but the only translated code is
        /// ApplicantPositionCategoryDoesNotExisted, which becomes an
        /// ApplicantBasicInformationStatusCodes value.
        /// </summary>
        public async Task<ApplicantCreationResultEntity> ValidateApplicantBasicInformation(ApplicantCreationEntity applicantCreationEntity)
        {
            var entity = new ApplicantCreationResultEntity();
            var contract = new ApplicantCreationResultContract();

            if (IsInternetAvailable())
            {
                contract = await _applicantCreationApiService.ValidateApplicantBasicInformation(applicantCreationEntity);
                entity = Mapper.Map<ApplicantCreationResultEntity>(contract);

                if (entity.StatusCode == (int)StatusCodesEnum.Success)
                {

                }
                else if (entity.StatusCode == (int)StatusCodesEnum.ApplicantPositionCategoryDoesNotExisted)
                {
                    entity.StatusCode = (int)ApplicantBasicInformationStatusCodes.PositionCategoryDoesNotExisted;
                }
                else
                {
                    entity.StatusCode = (int)StatusCodesEnum.Failed;
                }
            }
            else
                entity.StatusCode = (int)StatusCodesEnum.NoInternetConnection;

            return entity;
        }

        /// <summary>
        /// Same flow again; here only ApplicantInputtedEmailAlreadyExisted is kept, as
        /// ApplicantUsernameStatusCodes.InputtedEmailAlreadyExisted, and everything else that is
        /// not Success becomes Failed.
        /// </summary>
        public async Task<ApplicantCreationResultEntity> ValidateApplicantUsernameInformation(ApplicantCreationEntity applicantCreationEntity)
        {
            var entity = new ApplicantCreationResultEntity();
            var contract = new ApplicantCreationResultContract();

            if (IsInternetAvailable())
            {
                contract = await _applicantCreationApiService.ValidateApplicantUsernameInformation(applicantCreationEntity);
                entity = Mapper.Map<ApplicantCreationResultEntity>(contract);

                if (entity.StatusCode == (int)StatusCodesEnum.Success)
                {

                }
                else if (entity.StatusCode == (int)StatusCodesEnum.ApplicantInputtedEmailAlreadyExisted)
                {
                    entity.StatusCode = (int)ApplicantUsernameStatusCodes.InputtedEmailAlreadyExisted;
                }
                else
                {
                    entity.StatusCode = (int)StatusCodesEnum.Failed;
                }
            }
            else
                entity.StatusCode = (int)StatusCodesEnum.NoInternetConnection;

            return entity;
        }
    }
}

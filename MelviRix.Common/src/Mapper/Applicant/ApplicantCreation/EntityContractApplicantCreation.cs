/*
 * An AutoMapper profile that maps the applicant-creation result both ways between its entity type
 * and its API contract type. Members are matched by name.
 */
using AutoMapper;
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.Entities.Applicant.ApplicantCreation;

namespace MelviRix.Common.Mapper.Applicant.ApplicantCreation
{
    public class EntityContractApplicantCreation : Profile
    {
        public EntityContractApplicantCreation()
        {
            CreateMap<ApplicantCreationResultEntity, ApplicantCreationResultContract>();
            CreateMap<ApplicantCreationResultContract, ApplicantCreationResultEntity>();
        }
    }
}

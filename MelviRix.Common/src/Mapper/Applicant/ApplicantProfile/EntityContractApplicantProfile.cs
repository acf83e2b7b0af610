/*
 * Registers AutoMapper maps between the applicant profile entity types and their API contract
 * counterparts. Each map uses ReverseMap, so a value can be converted in either direction. No
 * member is configured by hand, so properties are paired by AutoMapper's name conventions. A
 * destination member with no same-named source is left unset unless configuration validation
 * reports it.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength;

namespace MelviRix.Common.Mapper.Applicant.ApplicantProfile
{
    public class EntityContractApplicantProfile : AutoMapper.Profile
    {
        public EntityContractApplicantProfile()
        {
            CreateMap<ApplicantContactEntity, ApplicantContactContract>().ReverseMap();
            // The update shape and the read shape of general information both map to the same
            // logging value type, so either can be turned into it. Through ReverseMap, that value
            // can also be mapped back into either entity.
            CreateMap<UpdateGeneralInfoEntity ,Entities.Models.Logging.Applicant.ApplicantBasicInformationValue>().ReverseMap();
            CreateMap<GeneralInfoEntity, Entities.Models.Logging.Applicant.ApplicantBasicInformationValue>().ReverseMap();
            CreateMap<UpdateApplicantContactEntity, UpdateApplicantContactContract>().ReverseMap();
            CreateMap<UpdateApplicantContactResultEntity, UpdateApplicantContactResultContract>().ReverseMap();
            CreateMap<ApplicantAddressInformationEntity, ApplicantAddressInformationContract>().ReverseMap();
            CreateMap<UpdateApplicantAddressInformationResultEntity, UpdateApplicantAddressInformationResultContract>().ReverseMap();
            CreateMap<ApplicantOtherInformationEntity, ApplicantOtherInformationContract>().ReverseMap();
            CreateMap<UpdateApplicantOtherInformationResultEntity, UpdateApplicantOtherInformationResultContract>().ReverseMap();

            CreateMap<ApplicantProfileStrengthEntity, ApplicantProfileStrengthContract>().ReverseMap();
        }
    }
}

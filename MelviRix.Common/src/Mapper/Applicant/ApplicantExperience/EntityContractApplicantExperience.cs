/*
 * An AutoMapper profile that registers two-way maps between entity and API contract types for
 * applicant sea service and on-shore experience. The pairs cover base items, items, root
 * collections, details, detail content, and add, edit and delete results. Each pair is declared in
 * both directions, so data can go from contract to entity and back. AutoMapper matches members by
 * name, so a property renamed on one side only is silently left out of the copy unless the
 * configuration is validated.
 */
using AutoMapper;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;

namespace MelviRix.Common.Mapper.Applicant.ApplicantExperience
{
    public class EntityContractApplicantExperience : Profile
    {
        public EntityContractApplicantExperience()
        {
            // Nested types need their own maps. A root or detail type with members of these
            // element types can only be copied if each element pair is registered here too.
            CreateMap<ApplicantSeaServiceBaseEntity, ApplicantSeaServiceBaseContract>();
            CreateMap<ApplicantSeaServiceBaseContract, ApplicantSeaServiceBaseEntity>();

            CreateMap<ApplicantSeaServiceEntity, ApplicantSeaServiceContract>();
            CreateMap<ApplicantSeaServiceContract, ApplicantSeaServiceEntity>();

            // Root types are mapped alongside their item types, and AutoMapper uses the item maps
            // for any members of those types.
            CreateMap<ApplicantRootSeaServicesEntity, ApplicantRootSeaServicesContract>();
            CreateMap<ApplicantRootSeaServicesContract, ApplicantRootSeaServicesEntity>();

            CreateMap<ApplicantSeaServiceDetailEntity, ApplicantSeaServiceDetailContract>();
            CreateMap<ApplicantSeaServiceDetailContract, ApplicantSeaServiceDetailEntity>();

            // Add, edit and delete results each get their own pair, so each result type can be
            // converted on its own.
            CreateMap<ApplicantAddSeaServiceResultEntity, ApplicantAddSeaServiceResultContract>();
            CreateMap<ApplicantAddSeaServiceResultContract, ApplicantAddSeaServiceResultEntity>();

            CreateMap<ApplicantEditSeaServiceResultEntity, ApplicantEditSeaServiceResultContract>();
            CreateMap<ApplicantEditSeaServiceResultContract, ApplicantEditSeaServiceResultEntity>();

            CreateMap<ApplicantDeleteSeaServiceResultEntity, ApplicantDeleteSeaServiceResultContract>();
            CreateMap<ApplicantDeleteSeaServiceResultContract, ApplicantDeleteSeaServiceResultEntity>();

            CreateMap<ApplicantSeaServiceDetailContentEntity, ApplicantSeaServiceDetailContentContract>();
            CreateMap<ApplicantSeaServiceDetailContentContract, ApplicantSeaServiceDetailContentEntity>();



            CreateMap<ApplicantSeaServiceBaseEntity, ApplicantSeaServiceBaseContract>();
            CreateMap<ApplicantSeaServiceBaseContract, ApplicantSeaServiceBaseEntity>();

            // On-shore experience follows the same pattern as sea service: item, root, detail,
            // add, edit and delete results, and detail content.
            CreateMap<ApplicantOnShoreEntity, ApplicantOnShoreContract>();
            CreateMap<ApplicantOnShoreContract, ApplicantOnShoreEntity>();

            CreateMap<ApplicantRootOnShoreExperiencesEntity, ApplicantRootOnShoreExperiencesContract>();
            CreateMap< ApplicantRootOnShoreExperiencesContract,ApplicantRootOnShoreExperiencesEntity >();

            // The contract-to-entity direction is written first here. The order within a pair
            // makes no difference to the maps created.
            CreateMap<ApplicantOnShoreDetailContract, ApplicantOnShoreDetailEntity>();
            CreateMap<ApplicantOnShoreDetailEntity, ApplicantOnShoreDetailContract>();

            CreateMap<ApplicantAddOnShoreExperienceResultEntity, ApplicantAddOnShoreExperienceResultContract>();
            CreateMap<ApplicantAddOnShoreExperienceResultContract, ApplicantAddOnShoreExperienceResultEntity>();

            CreateMap<ApplicantEditOnShoreExperienceResultEntity, ApplicantEditOnShoreExperienceResultContract>();
            CreateMap<ApplicantEditOnShoreExperienceResultContract, ApplicantEditOnShoreExperienceResultEntity>();
            
            CreateMap<ApplicantDeleteOnShoreExperienceResultEntity, ApplicantDeleteOnShoreExperienceResultContract>();
            CreateMap<ApplicantDeleteOnShoreExperienceResultContract, ApplicantDeleteOnShoreExperienceResultEntity>();

            // Detail content is mapped separately from the detail type, so any detail member of
            // this type can be copied.
            CreateMap<ApplicantOnShoreDetailContentContract, ApplicantOnShoreDetailContentEntity>();
            CreateMap<ApplicantOnShoreDetailContentEntity, ApplicantOnShoreDetailContentContract>();


        }



    }
}

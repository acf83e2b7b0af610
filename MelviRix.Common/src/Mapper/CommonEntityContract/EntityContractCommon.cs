/*
 * Registers two-way AutoMapper maps between shared reference entities and their API contract
 * types, such as countries, banks, ranks, vessels, offices and documents. Many of these types come
 * as a singular and a plural form, and each form gets its own map. No member is configured, so
 * every map relies only on matching property names.
 */
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.CommonContracts.Bank;
using MelviRix.APIService.Contracts.CommonContracts.Certificate;
using MelviRix.APIService.Contracts.CommonContracts.Currency;
using MelviRix.APIService.Contracts.CommonContracts.Experience;
using MelviRix.APIService.Contracts.CommonContracts.Flags;
using MelviRix.APIService.Contracts.CommonContracts.OnShoreExperienceCategory;
using MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.VesselEngines;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.APIService.Contracts.CommonContracts.Vessels;
using MelviRix.APIService.Contracts.RemittanceStatus;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.CommonEntities.Experience;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;
using MelviRix.Entities.CommonEntities.PersonalIDTypes;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.CommonEntities.Vessel;
using MelviRix.Entities.Utilities;
using MelviRix.Entities.CommonEntities.Certificates;
using MelviRix.APIService.Contracts.Utilities;
using MelviRix.APIService.Contracts.CommonContracts.Companies;
using MelviRix.APIService.Contracts.Document;
using MelviRix.Entities.Document;
using MelviRix.Entities.CommonEntities.Company;
using MelviRix.APIService.Contracts.Office;
using MelviRix.Entities.CommonEntities.Office;
using MelviRix.APIService.Contracts.Institution;
using MelviRix.Entities.CommonEntities.Institution;

namespace MelviRix.Common.Mapper.CommonEntityContract
{
    public class EntityContractCommon : AutoMapper.Profile
    {
        /// <summary>
        /// The maps are registered when this profile is added to the mapper configuration, and the
        /// built configuration does not pick up later changes to this constructor's logic.
        /// </summary>
        public EntityContractCommon()
        {
            CreateMap<MaritalStatusEntity, MaritalStatusContract>().ReverseMap();
            // If a plural type holds a collection of the singular type, AutoMapper converts those
            // items with the singular map, so removing one line of a pair can break mapping of the
            // other.
            CreateMap<MaritalStatusesEntity, MaritalStatusesContract>().ReverseMap();

            CreateMap<CountriesEntity, CountriesContract>().ReverseMap();
            CreateMap<SexEntity, SexContract>().ReverseMap();

            // The order of the type arguments varies through this profile. With ReverseMap both
            // directions are registered either way, but member configuration chained before
            // ReverseMap would apply only to the direction written first.
            CreateMap<BanksContract, BanksEntity>().ReverseMap();

            CreateMap<RemittanceStatusContract, RemittanceStatusEntity>().ReverseMap();
            CreateMap<StatusContract, StatusEntity>().ReverseMap();

            CreateMap<BankContract, BankEntity>().ReverseMap();

            CreateMap<CurrencyContract, CurrencyEntity>().ReverseMap();

            CreateMap<UtilitiesContract, UtilitiesEntity>().ReverseMap();

            CreateMap<PersonalIDTypesEntity, PersonalIDTypesContract>().ReverseMap();
            CreateMap<PersonalIDTypeEntity, PersonalIDTypeContract>().ReverseMap();

            CreateMap<CertificateEntity, CertificateContract>().ReverseMap();
            CreateMap<CertificatesEntity, CertificatesContract>().ReverseMap();

            CreateMap<RankEntity, RankContract>().ReverseMap();
            CreateMap<RanksEntity, RanksContract>().ReverseMap();

            CreateMap<ExperienceEntity, ExperienceContract>().ReverseMap();
            CreateMap<ExperiencesEntity, ExperiencesContract>().ReverseMap();

            CreateMap<VesselTypesEntity, VesselTypesContract>().ReverseMap();
            CreateMap<VesselTypeEntity, VesselTypeContract>().ReverseMap();

            CreateMap<VesselEnginesContract, VesselEnginesEntity>().ReverseMap();
            CreateMap<VesselEngineContract, VesselEngineEntity>().ReverseMap();

            CreateMap<VesselsContract, VesselsEntity>().ReverseMap();
            // The vessel maps are written with the plural pair contract-first and the singular
            // pair entity-first. Both still convert in each direction because of ReverseMap.
            CreateMap<VesselEntity, VesselContract>().ReverseMap();

            CreateMap<FlagsContract, FlagsEntity>().ReverseMap();
            CreateMap<FlagContract, FlagEntity>().ReverseMap();

            CreateMap<CompaniesContract, CompaniesEntity>().ReverseMap();
            CreateMap<CompanyContract, CompanyEntity>().ReverseMap();

            CreateMap<OnShoreCategoriesContract, OnShoreCategoriesEntity>().ReverseMap();
            CreateMap<OnShoreCategoryContract, OnShoreCategoryEntity>().ReverseMap();

            CreateMap<ProfilePictureEntity, ProfilePictureContract>().ReverseMap();

            CreateMap<ApplicantDocumentAvailabilityEntity, ApplicantDocumentAvailabilityContract>().ReverseMap();
            // A property renamed on only one side of this pair would stay at its default after
            // mapping rather than fail, unless the configuration is validated.
            CreateMap<DocumentEntity, DocumentContract>().ReverseMap();
            CreateMap<DocumentsEntity, DocumentsContract>().ReverseMap();

            CreateMap<OfficeEntity, OfficeContract>().ReverseMap();
            CreateMap<OfficesEntity, OfficesContract>().ReverseMap();

            CreateMap<InstitutionEntity, InstitutionContract>().ReverseMap();
            CreateMap<InstitutionsEntity, InstitutionsContract>().ReverseMap();

            // Applicant documents have their own map, separate from the generic document pair
            // above, so a change to one pair does not carry over to the other.
            CreateMap<ApplicantDocumentEntity, ApplicantDocumentContract>().ReverseMap();
        }
    }
}

/*
 * Registers two-way AutoMapper maps between the home allotment entity types and their API
 * contracts. They cover the root and base records, the detailed, summary and self-detailed views,
 * the allottee item, and the results of add, update and delete operations.
 */
using MelviRix.APIService.Contracts.HomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using MelviRix.Entities.HomeAllotment;
using MelviRix.Entities.HomeAllotment.AddHomeAllottee;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;

namespace MelviRix.Common.Mapper.HomeAllotment
{
    public class EntityContractHomeAllotment : AutoMapper.Profile
    {
        public EntityContractHomeAllotment()
        {
            // HomeAllotment
            CreateMap<HomeAllotmentRootEntity, HomeAllotmentRootContract>().ReverseMap();
            // This map is written contract-first, unlike its neighbours, but ReverseMap also
            // registers the entity-to-contract direction.
            CreateMap<HomeAllotmentBaseContract, HomeAllotmentBaseEntity>().ReverseMap();
            CreateMap<HomeAllotmentDetailedEntity, HomeAllotmentDetailedContract>().ReverseMap();
            CreateMap<HomeAllotmentSummaryEntity, HomeAllotmentSummaryContract>().ReverseMap();
            CreateMap<HomeAllotmentSelfDetailedEntity, HomeAllotmentSelfDetailedContract>().ReverseMap();
            CreateMap<HomeAllotmentAddResultEntity, HomeAllotmentAddResultContract>().ReverseMap();
            CreateMap<HomeAllotmentDeleteResultEntity, HomeAllotmentDeleteResultContract>().ReverseMap();

            // If a mapped allotment type holds allottee items, AutoMapper uses this map to convert
            // them, provided the member names match.
            CreateMap<HomeAllotmentAllotteeItemContract, HomeAllotmentAllotteeItemEntity>().ReverseMap();
            CreateMap<HomeAllotmentUpdateResultContract, HomeAllotmentUpdateResultEntity>().ReverseMap();
        }
    }
}

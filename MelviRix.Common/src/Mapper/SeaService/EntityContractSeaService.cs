/*
 * Registers AutoMapper maps between sea service entities and API contracts, each pair declared in
 * both directions so data can go from contract to entity and back again. Besides the sea service
 * base, detail, list, root and status types, it covers the NonSOLTAZO variants, payslip
 * notifications, new document counts, planned service and course counts, and tag-course seen
 * state. No member is set up by hand, so every map relies on members sharing a name.
 */
using AutoMapper;
using MelviRix.APIService;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;

namespace MelviRix.Common.Mapper.SeaService
{
    public class EntityContractSeaService : Profile
    {
        public EntityContractSeaService()
        {
            // The list, detail, base and root types each get their own pair because AutoMapper
            // needs a map for every nested complex type it meets while copying a parent object.
            this.CreateMap<SeaServicesEntity, SeaServicesContract >();
            this.CreateMap<SeaServicesContract, SeaServicesEntity>();

            this.CreateMap<SeaServiceDetailEntity, SeaServiceDetailContract>();
            this.CreateMap<SeaServiceDetailContract, SeaServiceDetailEntity>();

            this.CreateMap<SeaServiceBaseEntity, SeaServiceBaseContract>();
            this.CreateMap<SeaServiceBaseContract, SeaServiceBaseEntity>();

            this.CreateMap<SeaServicesRootContract, SeaServicesRootEntity>();
            this.CreateMap<SeaServicesRootEntity, SeaServicesRootContract>();
            this.CreateMap<SeaServiceStatusContract, SeaServiceStatusEntity>();
            this.CreateMap<SeaServiceStatusEntity, SeaServiceStatusContract>();
            this.CreateMap<SeaServiceStatusesContract, SeaServiceStatusesEntity>();
            this.CreateMap<SeaServiceStatusesEntity, SeaServiceStatusesContract>();

            // The NonSOLTAZO types keep a separate set of base, detail and root maps, each pair
            // going in both directions.
            CreateMap<NonSOLTAZOSeaServiceBaseEntity, NonSOLTAZOSeaServiceBaseContract>();
            CreateMap<NonSOLTAZOSeaServiceBaseContract, NonSOLTAZOSeaServiceBaseEntity>();

            CreateMap<NonSOLTAZOSeaServicesRootContract     , NonSOLTAZOSeaServicesRootEntity>();
            CreateMap<NonSOLTAZOSeaServicesRootEntity, NonSOLTAZOSeaServicesRootContract>();

            CreateMap<NonSOLTAZOSeaServicesEntity, NonSOLTAZOSeaServicesContract>();
            CreateMap<NonSOLTAZOSeaServicesContract, NonSOLTAZOSeaServicesEntity>();
            
            this.CreateMap<NonSOLTAZOSeaServiceDetailEntity, NonSOLTAZOSeaServiceDetailContract>();
            this.CreateMap<NonSOLTAZOSeaServiceDetailContract, NonSOLTAZOSeaServiceDetailEntity>();

            // Payslip notifications and the count types below are plain pairs, with no nesting
            // among the types declared here.
            this.CreateMap<NewPaySlipNotifContract, NewPaySlipNotifEntity>();
            this.CreateMap<NewPaySlipNotifEntity, NewPaySlipNotifContract>();


            CreateMap<NewDocumentsCountEntity, NewDocumentsCountContract>();
            CreateMap<NewDocumentsCountContract, NewDocumentsCountEntity>();


            CreateMap<PlannedServiceCountEntity, PlannedServiceCountContract>();
            CreateMap<PlannedServiceCountContract, PlannedServiceCountEntity>();
            CreateMap<PlannedCourseCountEntity, PlannedCourseCountContract>();
            CreateMap<PlannedCourseCountContract, PlannedCourseCountEntity>();

            // The type names differ here, so AutoMapper links these two only through this
            // declaration, and it still copies their members by name.
            this.CreateMap<TagCourseContract, TagCourseSeenEntity>();
            this.CreateMap<TagCourseSeenEntity, TagCourseContract>();




        }
    }
}

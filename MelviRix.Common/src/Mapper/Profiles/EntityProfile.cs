/*
 * Registers entity-to-entity AutoMapper maps for every pair among the four service requirement
 * types, each in both directions. Any of them can be copied into any other by matching property
 * names.
 */
using MelviRix.Entities.Document.DocumentRequirement;

namespace MelviRix.Common.Mapper.Profiles
{
    public class EntityProfile : AutoMapper.Profile
    {
        public EntityProfile()
        {
            //current
            CreateMap<BaseServiceReqEntity, CurrentServiceReqEntity>().ReverseMap();

            //planned
            CreateMap<BaseServiceReqEntity, PlannedServiceReqEntity>().ReverseMap();

            //detailed
            CreateMap<BaseServiceReqEntity, ServiceReqEntity>().ReverseMap();

            //others
            CreateMap<CurrentServiceReqEntity, PlannedServiceReqEntity>().ReverseMap();
            CreateMap<CurrentServiceReqEntity, ServiceReqEntity>().ReverseMap();
            CreateMap<PlannedServiceReqEntity, ServiceReqEntity>().ReverseMap();
        }
    }
}

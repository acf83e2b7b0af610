/*
 * Maps the API inbox message contract to the repository inbox message DTO and back, copying
 * members that share a name.
 */
using AutoMapper;
using MelviRix.APIService.Contracts;
using MelviRix.Repository.DataObjects;

namespace MelviRix.Common.Mapper.Profiles
{
    public class ContractDtoProfile : Profile
    {
        public ContractDtoProfile()
        {
            this.CreateMap<InboxMessageContract, InboxMessageDto>();
            this.CreateMap<InboxMessageDto, InboxMessageContract>();
        }
    }
}

/*
 * Registers AutoMapper maps between repository data objects and entity types for inbox messages,
 * conversations, conversation messages and announcements, each pair in both directions. No member
 * is set up by hand, so each map copies the members that share a name. A property renamed on only
 * one side stops being copied.
 */
using AutoMapper;

namespace MelviRix.Common.Mapper
{
    public class EntityDtoProfile : Profile
    {
        public EntityDtoProfile()
        {
            this.CreateMap<MelviRix.Repository.DataObjects.InboxMessageDto, MelviRix.Entities.InboxMessageEntity>();
            this.CreateMap<MelviRix.Entities.InboxMessageEntity, MelviRix.Repository.DataObjects.InboxMessageDto>();

            // The same DTO also feeds the short inbox entity, and the caller picks the shape by
            // the destination type it asks for.
            this.CreateMap<MelviRix.Repository.DataObjects.InboxMessageDto, MelviRix.Entities.InboxMessageShortEntity>();
            this.CreateMap<MelviRix.Entities.InboxMessageShortEntity, MelviRix.Repository.DataObjects.InboxMessageDto>();

            //Conversation
            this.CreateMap<MelviRix.Repository.DataObjects.ConversationDto, MelviRix.Entities.ConversationEntity>();
            this.CreateMap<MelviRix.Entities.ConversationEntity, MelviRix.Repository.DataObjects.ConversationDto>();

            this.CreateMap<MelviRix.Repository.DataObjects.ConversationMessageDto, MelviRix.Entities.ConversationMessageEntity>();
            this.CreateMap<MelviRix.Entities.ConversationMessageEntity, MelviRix.Repository.DataObjects.ConversationMessageDto>();

            // Reply results are also read from and written to conversation message DTOs.
            this.CreateMap<MelviRix.Repository.DataObjects.ConversationMessageDto, MelviRix.Entities.ReplyMessageResultEntity>();
            this.CreateMap<MelviRix.Entities.ReplyMessageResultEntity, MelviRix.Repository.DataObjects.ConversationMessageDto >();

            this.CreateMap<MelviRix.Repository.DataObjects.AnnouncementDto, MelviRix.Entities.AnnouncementEntity>();
            this.CreateMap<MelviRix.Entities.AnnouncementEntity, MelviRix.Repository.DataObjects.AnnouncementDto>();
        }
    }
}

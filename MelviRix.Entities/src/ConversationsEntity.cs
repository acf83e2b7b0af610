/*
 * Conversation summary list, which starts empty, plus a sync result holding an unread count and a
 * DateTimeOffset.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class ConversationsEntity : BaseEntity
    {
        public List<ConversationEntity> ConversationList { get; set; } = new List<ConversationEntity>();
    }

    public class ConversationSyncResultEntity : BaseEntity
    {
        public int UnreadCount { get; set; }
        public DateTimeOffset LastUnreadMessageDate { get; set; }
    }
}

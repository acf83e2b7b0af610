/*
 * Realm model of a conversation, keyed by ConversationId, that holds a summary of its latest
 * message and its read state.
 */
using Realms;
using System;
using System.Linq;

namespace MelviRix.Repository.DataObjects
{
    public class ConversationDto : RealmObject
    { 
		
		#region Public Properties

		[PrimaryKey ]
        public int ConversationId { get; set; }
        public string Subject { get; set; }
        public string Sender { get; set; }
        public int LatestMessageId { get; set; }
        public string LatestMessage { get; set; }
        public int? LastReadMessageId { get; set; }
        public DateTimeOffset DateLatestMessageSent { get; set; }
        public bool IsRead { get; set; }
		/// <summary>
		/// Realm fills these backlinks with the messages and participants whose Conversation points
		/// at this object, so they are read-only and nothing is stored here.
		/// </summary>
		[Backlink(nameof(ConversationMessageDto.Conversation))]
		public IQueryable<ConversationMessageDto> Messages { get; }
		[Backlink(nameof(ConversationParticipantDto.Conversation))]
		public IQueryable<ConversationParticipantDto> Participants { get; }
			  
		#endregion 

    }
}

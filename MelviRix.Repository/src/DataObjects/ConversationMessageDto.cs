/*
 * Realm model of one message keyed by MessageId; setting Conversation makes the message appear in
 * that ConversationDto's Messages backlink.
 */
using Realms;

namespace MelviRix.Repository.DataObjects
{
    public class ConversationMessageDto : RealmObject
    {
		#region Public Properties

		[PrimaryKey]
        public int MessageId { get; set; }
        public ConversationDto Conversation { get; set; }
        public string Body { get; set; }
        public System.DateTimeOffset DateSent { get; set; }
        public string Sender { get; set; }
        public string SenderName { get; set; }
        public int ConversationId { get; set; }
        public string MessageType { get; set; }
		 
		#endregion 
    }
}

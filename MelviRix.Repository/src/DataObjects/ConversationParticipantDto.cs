/*
 * Realm model of a participant; setting Conversation lists it in that conversation's Participants
 * backlink.
 */
using Realms;

namespace MelviRix.Repository.DataObjects
{
    public class ConversationParticipantDto : RealmObject
    {
		#region Public Properties
		
		public ConversationDto Conversation { get; set; }
		public string DisplayName { get; set; }

		#endregion
    }
}

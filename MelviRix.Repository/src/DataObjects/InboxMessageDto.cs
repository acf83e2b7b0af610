/*
 * SQLite-net row for an inbox message, unlike the Realm models; the inherited Id is the local key,
 * while the indexed InboxMessageId speeds lookups by the message's own identifier.
 */
using SQLite;
using System;
namespace MelviRix.Repository.DataObjects
{
    public class InboxMessageDto : DataObject
	{

		#region Public Properties

		[Indexed]
		public int InboxMessageId { get; set; }

		#endregion
	
		#region Public Read-Write Properties

		public string MessageTitle { get; set; }

		public string MessageContent { get; set; }

		public string From { get; set; }

		public bool IsRead { get; set; }

		public DateTime DateSent { get; set; }

		public DateTime LastReceived { get; set; }

		public DateTime LastUpdated { get; set; }

		public DateTime? DateDeleted { get; set; }

		public bool IsDeleted { get; set; }

		public bool HasAttachment { get; set; }

		public string MessageContentCaption{ get; set; }

		#endregion

	}
}

using SQLite;

namespace MelviRix.Repository.DataObjects
{
    public class MediaFileDto : DataObject
    {
		public string MediaType { get; set; }
		public string MediaContentURI { get; set; }
		/// <summary>
		/// Inbox Message Id on the server
		/// </summary>
		[Indexed]
		public int InboxMessageId { get; set; }

    }
}

using Realms;
using System;

namespace MelviRix.Repository.DataObjects
{
    public class AnnouncementDto : RealmObject
    {
		#region Public Properties
		
		[PrimaryKey]
		public int AnnouncementId { get; set; }
		public string Subject { get; set; }
		public string ShortBody { get; set; }
		public string Body { get; set; }
		public string SenderName { get; set; }
		public DateTimeOffset DateSent { get; set; }
		public bool IsRead { get; set; }
	
		/// <summary>
		/// Returns true if SenderName is not null or empty or whitespaces
		/// </summary>
		/// <value><c>true</c> if this instance is sender name visible; otherwise, <c>false</c>.</value>
		public bool IsSenderNameVisible
		{
			get
			{
				// Trimming first makes a name of only spaces, such as "  ", count as hidden.
				return !string.IsNullOrEmpty(SenderName?.Trim());
			}
		}

		#endregion
    }
}

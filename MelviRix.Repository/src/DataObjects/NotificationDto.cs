using Realms;
using System;

namespace MelviRix.Repository.DataObjects
{
    /// <summary>
    /// One local alert per NotificationId (e.g. "ACT01"), with its message, the time of its latest
    /// change and how many items it counts.
    /// </summary>
    public class NotificationDto : RealmObject
    {
		#region Public Properties

		[PrimaryKey]
		public string NotificationId { get; set; }
		public string Message { get; set; }
		public DateTimeOffset LastUpdate { get; set; }
		public int Count { get; set; }

		#endregion
    }
}

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// This is a request entity during creation and deletion of appointment reminder in SeafarerApp web service
    /// </summary>
    public class CalendarAppointmentReminderEntity : BaseEntity
    {
        /// <summary>
        /// Uses short, with 1 for save and 0 for delete.
        /// </summary>
        public short TxnMode { get; set; } //1 for save, 0 for delete
        /// <summary>
        /// Reminders are sent as a single string.
        /// </summary>
        public string Reminders { get; set; }
    }
}

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// This is a request entity during creation of calendar appointment transaction with SeafarerApp service
    /// </summary>
    public class CalendarAppointmentCreationEntity : BaseEntity
    {
        /// <summary>
        /// Date and times are strings, so their format must match what the service expects.
        /// </summary>
        public int AppointmentTransactionID { get; set; }
        public int AppointmentContactID { get; set; }
        public string UserID { get; set; }
        public string Date { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int OfficeID { get; set; }
        /// <summary>
        /// Transaction mode code passed through to the service.
        /// </summary>
        public int TxnMode { get; set; }
        /// <summary>
        /// Lead time is given in whole hours.
        /// </summary>
        public int LeadTimeInHours { get; set; } //Lead Time In Hour
    }
}

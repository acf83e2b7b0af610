namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// One bookable transaction at an office. TimeIntervalInMinutes sets the slot size, and
    /// LeadTimeInHours sets how far ahead a booking must be made.
    /// </summary>
    public class CalendarTransactionEntity
    {
        /// <summary>
        /// Gets or sets the appointment transaction ID.
        /// </summary>
        /// <value>The appointment transaction ID.</value>
        public int AppointmentTransactionID { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the time interval.
        /// </summary>
        /// <value>The time interval.</value>
        public int TimeIntervalInMinutes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is shift overlap.
        /// </summary>
        /// <value><c>true</c> if this instance is shift overlap; otherwise, <c>false</c>.</value>
        public bool IsOverlap { get; set; }

        /// <summary>
        /// Gets or sets the lead time in hours.
        /// </summary>
        /// <value>The lead time in hours.</value>
        public int LeadTimeInHours { get; set; }

        /// <summary>
        /// Joins to CalendarAppointmentTransactionModeEntity.AppointmentOfficeTransactionID to find
        /// the modes offered for this transaction.
        /// </summary>
        public int AppointmentOfficeTransactionID { get; set; }

    }
}

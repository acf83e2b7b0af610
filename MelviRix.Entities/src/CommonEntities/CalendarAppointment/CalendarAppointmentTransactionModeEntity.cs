namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// Links a transaction mode to an office transaction by AppointmentOfficeTransactionID.
    /// Description is the text shown for the mode.
    /// </summary>
    public class CalendarAppointmentTransactionModeEntity : BaseEntity
    {
        /// <summary>
        /// Gets or sets the appointment office transaction ID.
        /// </summary>
        /// <value>The appointment office transaction ID.</value>
        public int AppointmentOfficeTransactionID { get; set; }
        /// <summary>
        /// Gets or sets the appointment transaction mode ID.
        /// </summary>
        /// <value>The appointment transaction mode ID.</value>
        public int AppointmentTransactionModeID { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }
    }
}

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// The slot time is held as text exactly as received and is not parsed.
    /// </summary>
    public class CalendarTimeEntity : BaseEntity
    {
        /// <summary>
        /// Gets or sets the appointment time.
        /// </summary>
        /// <value>The appointment time.</value>
        public string AppointmentTime { get; set; }
    }
}

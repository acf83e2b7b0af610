namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// FullName is stored separately and is not computed from FirstName and LastName, so the three
    /// can differ.
    /// </summary>
    public class CalendarPersonEntity: BaseEntity
    {
        /// <summary>
        /// Gets or sets the appointment contact ID.
        /// </summary>
        /// <value>The appointment contact ID.</value>
        public int AppointmentContactID { get; set; }
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets the name of the full.
        /// </summary>
        /// <value>The name of the full.</value>
        public string FullName { get; set; }

    }
}

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// This is a request entity during retrieval of calendar tag appointment in SeafarerApp web service
    /// </summary>
    public class CalendarTagAppointmentEntity : BaseEntity
    {
        /// <summary>
        /// Carries the session token despite its name.
        /// </summary>
        public string Username { get; set; } //Semantically becomes session token
    }
}

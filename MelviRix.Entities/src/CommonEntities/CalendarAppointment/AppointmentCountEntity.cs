using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    ///  This is the count of Appointment returned from web service.
    /// </summary>
    public class AppointmentCountEntity : BaseEntity
    {
        /// <summary>
        /// Reply status, held separately from the count list.
        /// </summary>
        public Response response { get; set; }

        /// <summary>
        /// The list type and member share the lower-case name "list".
        /// </summary>
        public List<list> list { get; set; }
    }
}

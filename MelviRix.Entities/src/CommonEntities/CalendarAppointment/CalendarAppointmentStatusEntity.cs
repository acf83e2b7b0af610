using System;

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// This is a request entity during updating of appointment status in SeafarerApp web service
    /// </summary>
    public class CalendarAppointmentStatusEntity : BaseEntity
    {
        public int AppointmentID { get; set; }
        public int AppointmentStatusID { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// Date is typed separately from the start and end times, which are times of day.
        /// </summary>
        public DateTime Date { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }
}

/*
 * Status change for an appointment: the new status id and a comment. The date is a DateTime and
 * the start and end times are TimeSpan values, all non-nullable, so missing values read as their
 * defaults.
 */
using System;

namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentStatusContract : BaseContract
    {
        #region Properties

        public int AppointmentID { get; set; }

        public int AppointmentStatusID { get; set; }

        public string Comment { get; set; }

        public DateTime Date { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        #endregion

    }
}

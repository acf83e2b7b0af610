/*
 * One comment on an appointment. Its id is a 64-bit integer. DateCreated is non-nullable, so a
 * missing value reads as DateTime.MinValue.
 */
using System;

namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentCommentContract: BaseContract
    {
        #region Properties

        public Int64 AppointmentCommentID { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public DateTime DateCreated { get; set; }
        #endregion

    }
}

/*
 * Carries one appointment comment with numeric ID, author name, text and creation time, plus a
 * display color name string.
 */
using System;

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    public class CalendarAppointmentCommentEntity : BaseEntity
    {
        public long AppointmentCommentID { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public DateTime DateCreated { get; set; }

        //Client Side Added only
        public string NameColor { get; set; }
    }
}

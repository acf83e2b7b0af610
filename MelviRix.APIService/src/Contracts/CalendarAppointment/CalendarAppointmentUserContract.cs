/*
 * Flat view of one appointment for a user, combining office, transaction, schedule, status,
 * contact and audit fields. Times of day are TimeSpan values and the date is a DateTime, unlike
 * CalendarAppointmentCreationContract, which carries them as strings. OfficeStartTime is the only
 * nullable time, so it is the only time that can be absent without reading as zero. comments is a
 * HashSet with no initializer, so it is null until set.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentUserContract: BaseContract
    {
        #region Properties

        public string UserID { get; set; }
        public int OfficeID { get; set; }
        public string Location { get; set; }
        public int AppointmentTransactionID { get; set; }
        public string TransactionName { get; set; }
        public int AppointmentID { get; set; }
        public DateTime Date { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public string TransactionNameDisplay { get; set; }
        public int AppointmentStatusID { get; set; }
        public string StatusName { get; set; }
        public string Comment { get; set; }
        public string AppointmentCode { get; set; }
        public int TxnMode { get; set; }
        public string Description { get; set; }
        public TimeSpan? OfficeStartTime { get; set; }
        public int TimeIntervalInMinutes { get; set; }
        public int LeadTimeInHours { get; set; }
        public string LastModifiedBy { get; set; }
        public HashSet<CalendarAppointmentCommentContract> comments { get; set; }

        #endregion
    }
}

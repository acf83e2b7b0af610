/*
 * Request to create an appointment. Date, StartTime and EndTime are strings, so their format is
 * not checked here. The ids, TxnMode and lead time are non-nullable ints that default to 0 when
 * absent.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentCreationContract : BaseContract
    {
        #region Properties

        public int AppointmentTransactionID { get; set; }

        public int AppointmentContactID { get; set; }
     
        public string UserID { get; set; }

        public string Date { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public int OfficeID { get; set; }

        public int TxnMode { get; set; }

        public int LeadTimeInHours { get; set; }

        #endregion
    }
}

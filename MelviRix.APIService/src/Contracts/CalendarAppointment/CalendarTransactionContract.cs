/*
 * Appointment transaction type. It holds a name, a time interval in minutes, a lead time in hours,
 * an IsOverlap flag and its office transaction id. All of these are non-nullable, so missing
 * values default to 0 or false.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarTransactionContract : BaseContract
    {
        #region Properties

        public int AppointmentTransactionID { get; set; }

        public string Name { get; set; }

        public int TimeIntervalInMinutes { get; set; }

        public bool IsOverlap { get; set; }

        public int LeadTimeInHours { get; set; }

        public int AppointmentOfficeTransactionID { get; set; }

        #endregion
    }

}

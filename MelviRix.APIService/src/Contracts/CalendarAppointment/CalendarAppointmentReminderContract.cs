/*
 * Reminder settings: a short TxnMode and the reminders held as a single string.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentReminderContract : BaseContract
    {
        #region Properties

        public short TxnMode { get; set; }

        public string Reminders { get; set; }

        #endregion
    }
}

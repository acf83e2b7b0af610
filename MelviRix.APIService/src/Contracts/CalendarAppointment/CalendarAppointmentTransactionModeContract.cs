/*
 * Links an office transaction to a transaction mode by id, with a text description. Both ids
 * default to 0 when absent.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarAppointmentTransactionModeContract : BaseContract
    {
        #region Properties

        public int AppointmentOfficeTransactionID { get; set; }

        public int AppointmentTransactionModeID { get; set; }

        public string Description { get; set; }

        #endregion

    }
}

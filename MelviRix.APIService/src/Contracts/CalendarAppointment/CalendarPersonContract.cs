/*
 * Appointment contact person, with first, last and full name kept as separate strings. Nothing
 * here derives FullName from the other two.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarPersonContract : BaseContract
    {
        #region Properties

        public int AppointmentContactID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string FullName { get; set; }

        #endregion
    }
}

/*
 * Tag-appointment request that carries only a username beyond the BaseContract members.
 */
namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarTagAppointmentContract : BaseContract
    {

        #region Properties

        public string Username { get; set; }

        #endregion
    }

}

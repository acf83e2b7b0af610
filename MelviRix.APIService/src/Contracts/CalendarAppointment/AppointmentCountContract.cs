/*
 * Appointment counts: a Response plus a List of list items. Neither has an initializer, so both
 * stay null until set.
 */
using System.Collections.Generic;
using MelviRix.Entities;

namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class AppointmentCountContract : BaseContract
    {
        #region Properties

        public Response response { get; set; }

        public List<list> list { get; set; }

        #endregion

    }
}

/*
 * Calendar office data in one response. It holds a response block with username, message and
 * status code, the active seafarer's identity, and a result list of offices. OfficeStartTime is a
 * string here, while CalendarAppointmentUserContract holds it as a nullable TimeSpan, so it is not
 * parsed when this type is read. The three nested types have no base class and non-nullable ints
 * that default to 0.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.CalendarAppointment
{
    public class CalendarCountryContract : BaseContract
    {
        #region Properties

        public ResponseContract response { get; set; }

        public ActiveSeafarersContract activeSeafarers { get; set; }

        public List<ResultContract> result { get; set; }

        #endregion

    }

    public class ResponseContract
    {
        #region Properties

        public string Username { get; set; }

        public string Message { get; set; }

        public int StatusCode { get; set; }

        #endregion

    }

    public class ActiveSeafarersContract
    {
        #region Properties

        public string Username { get; set; }

        public int SeafarerId { get; set; }

        public int GeneralCompanyId { get; set; }

        #endregion
    }

    public class ResultContract
    {
        #region Properties

        public int OfficeID { get; set; }

        public string Location { get; set; }

        public string OfficeStartTime { get; set; }

        #endregion

    }
}

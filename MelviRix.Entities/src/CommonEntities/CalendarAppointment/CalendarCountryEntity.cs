/*
 * Groups a response status made of a username, a message and a numeric code, an active seafarer's
 * username with seafarer and company ids, and a list of offices with id, location and start time.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    public class CalendarCountryEntity : BaseEntity
    {
        public ResponseCalendarEntity response { get; set; }
        public ActiveSeafarers activeSeafarers { get; set; }
        public List<Result> result { get; set; }
    }

    public class ResponseCalendarEntity
    {
        public string Username { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
    }

    public class ActiveSeafarers
    {
        public string Username { get; set; }
        public int SeafarerId { get; set; }
        public int GeneralCompanyId { get; set; }
    }

    public class Result
    {
        public int OfficeID { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// This start time is a string, unlike the TimeSpan? OfficeStartTime in
        /// CalendarAppointmentUserEntity.
        /// </summary>
        public string OfficeStartTime { get; set; }
    }
}

namespace MelviRix
{
    /// <summary>
    /// Texts the calendar booking page starts its pickers with and compares against to see an
    /// unchosen value, the server messages it recognises, and the request statuses the sea service
    /// manager writes on its results.
    /// </summary>
    public static class Constants
    {
        public const string SELECT_TRANSACTION_MODE = "Select Transaction Mode";
        public const string SELECT_OFFICE = "Select Office";
        public const string SELECT_TRANSACTION = "Select Transaction";
        public const string SELECT_PERSON = "Select Person";
        public const string SELECT_TIME = "Select Time";
        public const string BOOK_APPOINTMENT = "Book Appointment";
        public const string COMMON_OK = "OK";

        // Messages the server sends back when it refuses an appointment.
        public const string APPOINTMENT_OVERLAPS_WITH_EXISTING = "The appointment overlaps with an existing appointment.";
        public const string DATE_LESS_THAN_LEAD_TIME = "The appointment date is within the lead time of the transaction.";
        public const string APPOINTMENT_ALRADY_EXIST = "An appointment for this transaction already exists.";

        /// <summary>
        /// 0 success, 2 offline (the detail page's connection error), 4 no record (the detail
        /// page's empty state), 100 no connection, 101 unknown failure, 401 session expired.
        /// </summary>
        public enum RequestStatus
        {
            OK = 0,
            BadRequest = 2,
            Pending = 4,
            NoConnection = 100,
            CommonAPIDisable = 101,
            MappingError = 101,
            Logout = 401
        }
    }
}

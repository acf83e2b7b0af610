namespace MelviRix.Common.Common
{
    /// <summary>
    /// Groups the appointment enums; the numeric values must match the status and mode IDs used
    /// elsewhere.
    /// </summary>
    public class AppointmentDetails
    {
        public AppointmentDetails()
        {
        }

        /// <summary>
        /// Values skip 2, so no status is named for ID 2.
        /// </summary>
        public enum AppointStatus
        {
            Cancelled = 1,
            Pending = 3,
            Reserved = 4,
            AcceptedByContact = 5,
            DeclineByContact = 6,
            AcceptedByUser = 7,
            DeclineByUser = 8,
            ForReschedule = 9
        }

        public enum AppointmentTxnMode
        {
            Contact = 1,
            Courier = 2,
            Pickup = 3
        }
    }
}

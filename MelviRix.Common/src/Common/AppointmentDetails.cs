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
            ForReschedule = 9,

            // The names the calendar pages use. A status they share with one above takes its ID:
            // a booking confirmed by the office is Reserved, one the contact accepted is
            // AcceptedByContact, one the user accepted is AcceptedByUser, a reschedule request is
            // ForReschedule.
            BCM_Confirmed = Reserved,
            Accepted = AcceptedByContact,
            Accept = AcceptedByUser,
            Reschedule = ForReschedule,
            Rescheduled = 10,
            Proposed = 11,
            PendingApproval_BCM = 12,
            PendingApproval_External = 13,
            Internal = 14
        }

        public enum AppointmentTxnMode
        {
            Contact = 1,
            Courier = 2,
            Pickup = 3,
            FaceToFace = 4,
            FaceToFaceEmail = 5,
            Remote = 6,
            FW = 7,
            Internal = 8,
            Broadcast = 9
        }
    }
}

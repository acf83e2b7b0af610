/*
 * String constants for session details (names, picture, country code, access token), sync and
 * last-seen markers, and a set of HasSeen entries. As consts, their values are copied into
 * referencing assemblies when those are compiled.
 */
namespace MelviRix.Common.Common
{
    public class SettingConstants
    {
        /// <summary>
        /// Except InboxLastSync, the entries from IsApplicant to CountryCode have the same text as
        /// the AppConstants fields of the same names; keep the pairs equal.
        /// </summary>
        public const string IsApplicant = "IsApplicant";
        public const string InboxLastSync = "InboxLastSync";
        public const string VideoPath = "VideoPath";
        public const string MessageId = "MessageId";
        public const string DisplayedName = "DisplayedName";
        public const string SeafarerID = "SeafarerID";
        public const string FirstName = "FirstName";
        public const string LastName = "LastName";
        public const string UserName = "UserName";
        public const string ProfilePicture = "ProfilePicture";
        public const string WalkthroughPosition = "WalkthroughPosition";
        public const string CountryCode = "CountryCode";
        public const string AccessToken = "AccessToken";
        public const string IsLoggedOnByDifferentUser = "IsLoggedOnByDifferentUser";
        /// <summary>
        /// The value is a short lowercase code rather than the field name, so any match against it
        /// must use that exact code.
        /// </summary>
        public const string AnnouncementLastSeenDate = "alsdate";
        /// <summary>
        /// Each HasSeen entry is a separate text; only the three appointment ones also appear in
        /// AppConstants.
        /// </summary>
        public const string HasSeenExpiredDocuments = "HasSeenExpiredDocuments";
        public const string HasSeenSoonToExpireDocuments = "HasSeenSoonToExpireDocuments";
        public const string HasSeenPlannedService = "HasSeenPlannedService";
        public const string HasSeenCoursePlannedService = "HasSeenCoursePlannedService";
        public const string IsContactAddressInfoUpdated = "IsContactAddressInfoUpdated";
        public const string IsAuthorized = "IsAuthorized";
        public const string HasSeenPayslip = "HasSeenPayslip";
        public const string HasSeenCRS = "HasSeenCRS";
        public const string HasSeenCBT = "HasSeenCBT";
        public const string HasSeenOCS = "HasSeenOCS";
        public const string HasSeenCancelledAppointment = "HasSeenCancelledAppointment";
        public const string HasSeenAcceptedAppointment = "HasSeenAcceptedAppointment";
        public const string HasSeenRescheduledAppointment = "HasSeenRescheduledAppointment";
    }
}

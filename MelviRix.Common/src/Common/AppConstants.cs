/*
 * String constants, loosely grouped by screen: user and session details, documents, sea service,
 * address and airport choices, messages, help topics and appointments. Each is a compile-time
 * const, so C# copies its value into every assembly that references it, and changing a value means
 * rebuilding those assemblies. Any string comparison or lookup sees the value, not the field name,
 * and several values here have identical text in SettingConstants.
 */
namespace MelviRix.Common.Common
{
    public class AppConstants
    {
        /// <summary>
        /// IsApplicant has the same text as SettingConstants.IsApplicant, so code using either
        /// class names the same thing; keep the two equal if either changes.
        /// </summary>
        public const string IsApplicant = "IsApplicant";
        public const string ApplicantIsRegistered = "ApplicantIsRegistered";
        public const string ItemToBeCopied = "ItemToBeCopied";
        /// <summary>
        /// ApplicationName is one of the few entries whose value is not its field name, so
        /// searching for the field name as text will not find where the value is used.
        /// </summary>
        public const string ApplicationName = "SOLTAZOSeafarerMobileApp";
        /// <summary>
        /// UserName, FirstName, LastName and CountryCode in this block share their text with the
        /// SettingConstants entries of the same names.
        /// </summary>
        public const string UserPin = "UserPin";
        public const string UserName = "UserName";
        public const string CanRemove = "CanRemove";
        public const string FirstLoad = "FirstLoad";
        public const string FirstName = "FirstName";
        public const string LastName = "LastName";
        public const string CountryCode = "CountryCode";
        public const string IsActivated = "IsActivated";
        public const string EmailAddress = "EmailAddress";
        public const string MobileNumber = "MobileNumber";
        public const string IsFromDashBoard = "IsFromDashboard";
        public const string IsFromOTP = "IsFromOTP";
        public const string SelectedLanguage = "SelectedLanguage";
        public const string UserID = "UserID"; 
        /// <summary>
        /// NavigationMode's value starts with two underscores and so differs from its field name;
        /// any text compared against it must include them.
        /// </summary>
        public const string NavigationMode = "__NavigationMode";
        /// <summary>
        /// SeafarerID, DisplayedName, MessageId, ProfilePicture, VideoPath and WalkthroughPosition
        /// also appear with identical text in SettingConstants.
        /// </summary>
        public const string SeafarerID = "SeafarerID";
        public const string DisplayedName = "DisplayedName";
        public const string DisplayID = "DisplayID";
        public const string VideoUrl = "VideoUrl";
        public const string PhotoUrl = "PhotoUrl";
        public const string DocumentFilter = "DocumentFilter";
        public const string MessageId = "MessageId";
        public const string TemplateTitle = "TemplateTitle";
        public const string PayslipDetail = "PayslipDetail";
        public const string PayslipYear = "PayslipYear";
        public const string MembershipBookletURL = "MembershipBookletURL";
        public const string SOAYear = "SOAYear";
        public const string SSPSeafarerDocumentId = "SSPSeafarerDocumentId";
        public const string TaxReportId = "TaxReportId";
        public const string SeafarerDocumentId = "SeafarerDocumentId";
        public const string ProfilePicture = "ProfilePicture";
        /// <summary>
        /// OriginalUserProfilePicture, OtherUserProfilePicture and ProfilePicture are three
        /// distinct texts, so a value held under one is not seen under another.
        /// </summary>
        public const string OriginalUserProfilePicture = "OriginalUserProfilePicture";
        public const string OtherUserProfilePicture = "OtherUserProfilePicture";
        public const string VideoPath = "VideoPath";
        /// <summary>
        /// The next-of-kin names are split: NextOfKinSorting, NextOfKinEditing and CountOfNextOfKin
        /// sit further down, beside the pension and messaging entries.
        /// </summary>
        public const string NextOfKinDetail = "NextOfKinDetail";
        public const string NextOfKinFamilyRelationship = "NextOfKinFamilyRelationship";
        public const string NextOfKinCountry = "NextOfKinCountry";
        public const string WalkthroughPosition = "WalkthroughPosition";
        public const string IsFromDashboard = "IsFromDashboard";
        public const string Nationality = "Nationality";
        public const string SeaServiceID = "SeaServiceID";
        public const string NonSOLTAZOSeaServiceID = "NonSOLTAZOSeaServiceID";
        public const string AddressInformation = "AddressInformation";
        public const string SeafarerContactId = "SeafarerContactId";
        /// <summary>
        /// The service entries form current/planned pairs (request entity, selected, enabled), plus
        /// a shared ServiceReqEntity and ServiceSelectedTab; each member of a pair has its own
        /// text.
        /// </summary>
        public const string CurrentServiceReqEntity = "CurrentServiceReqEntity";
        public const string PlannedServiceReqEntity = "PlannedServiceReqEntity";
        public const string ServiceCurrentSelected = "ServiceCurrentSelected";
        public const string ServicePlannedSelected = "ServicePlannedSelected";
        public const string ServiceCurrentEnabled = "ServiceCurrentEnabled";
        public const string ServicePlannedEnabled = "ServicePlannedEnabled";
        public const string ServiceReqEntity = "ServiceReqEntity";
        public const string ServiceSelectedTab = "ServiceSelectedTab";
        public const string FromDocumentPopup = "FromDocumentPopup";
        public const string ApplyDocumentFilter = "ApplyDocumentFilter";
        public const string ApplyDocumentSorting = "ApplyDocumentSorting";
        public const string SortNumber = "SortNumber";
        /// <summary>
        /// Country and airport selections come in closest/alternate pairs that parallel the list
        /// names in PopUpConstants; SelectedCountry has the same text as
        /// ApplicantAddressInformationConstants.SelectedCountry.
        /// </summary>
        public const string SelectedCountry = "SelectedCountry";
        public const string SelectedClosestAirportCountry = "SelectedClosestAirportCountry";
        public const string SelectedAlternateAirportCountry = "SelectedAlternateAirportCountry";
        public const string SelectedClosestAirport = "SelectedClosestAirport";
        public const string SelectedAlternateAirport = "SelectedAlternateAirport";
        /// <summary>
        /// SelectedRecipient and SelectedRecipients differ only by the final s, so mixing them up
        /// still compiles and quietly refers to the other name.
        /// </summary>
        public const string FromSelectRecipient = "FromSelectRecipient";
        public const string SelectedRecipient = "SelectedRecipient";
        public const string SelectedRecipients = "SelectedRecipients";
        public const string ConversationId = "ConversationId";
        public const string Subject = "Subject";
        public const string MessageType = "MessageType";
        public const string MessageBody = "MessageBody";
        public const string SenderName = "SenderName";
        public const string AnnouncementId = "AnnouncementId";
        public const string DateSent = "DateSent";
        public const string NextOfKinSorting = "NextOfKinSorting";
        public const string BankDetail = "AddressInformation";
        public const string NextOfKinEditing = "NextOfKinEditing";
        public const string PensionBeneficiary = "PensionBeneficiary";
        public const string CountOfNextOfKin = "CountOfNextOfKin";
        public const string IsFromConversationList = "IsFromConversationList";
        public const string IsFromAnnouncementList = "IsFromAnnouncementList";
        /// <summary>
        /// Help topic names, one per profile area; each value is its field name, ending in Help.
        /// </summary>
        public const string BankAccountDetailsHelp = "BankAccountDetailsHelp";
        public const string DocumentsHelp = "DocumentsHelp";
        public const string ExperienceHelp = "ExperienceHelp";
        public const string HomeAllotmentHelp = "HomeAllotmentHelp";
        public const string NextOfKinHelp = "NextOfKinHelp";
        public const string PersonalDetailsHelp = "PersonalDetailsHelp";
        public const string IsFromWalkthrough = "IsFromWalkthrough";
        /// <summary>
        /// Appointment Constansts
        /// </summary>
        public const string CalendarCountry = "CalendarCountry";
        /// <summary>
        /// CalendarPerson, CalendarTransaction and the Selected entries below are separate texts,
        /// so a value held under a Calendar name is not found under the matching Selected name.
        /// </summary>
        public const string CalendarPerson = "CalendarPerson";
        public const string CalendarTransaction = "CalendarTransaction";
        public const string SelectedTransaction = "SelectedTransaction";
        public const string SelectedPerson = "SelectedPerson";
        public const string AppointmentUser = "AppointmentUser";
        public const string SelectedAppointmentUser = "SelectedAppointmentUser";
        public const string SeenDocuments = "SeenDocuments";
        /// <summary>
        /// Seafarer and Applicant are bare words, distinct from IsApplicant and
        /// ApplicantIsRegistered above.
        /// </summary>
        public const string Seafarer = "Seafarer";
        public const string Applicant = "Applicant";
        public const string IsFromNotification = "IsFromNotification";
        public const string IsFromLoginPage = "IsFromNotification";
        public const string Location = "Location";
        public const string TransactionName = "TransactionName";
        public const string AppointmentID = "AppointmentID";
        public const string Date = "Date";
        public const string StartTime = "StartTime";
        public const string EndTime = "EndTime";
        public const string StatusName = "StatusName";
        public const string Comment = "Comment";
        public const string TxnMode = "TxnMode";
        public const string SelectedTxnMode = "SelectedTxnMode";
        public const string OfficeStartTime = "OfficeStartTime";
        public const string AppointmentTransactionModeID = "AppointmentTransactionModeID";
        public const string LeadtimeDisplay = "LeadtimeDisplay";
        public const string TimeIntervalInMinutes = "TimeIntervalInMinutes";
        public const string AppointmentSchedule = "AppointmentSchedule";
        public const string AppointmentStatusID = "AppointmentStatusID";
        public const string IsFromReschedulePage = "IsFromReschedulePage";
        /// <summary>
        /// These three HasSeen appointment entries have the same text as their namesakes in
        /// SettingConstants.
        /// </summary>
        public const string HasSeenCancelledAppointment = "HasSeenCancelledAppointment";
        public const string HasSeenAcceptedAppointment = "HasSeenAcceptedAppointment";
        public const string HasSeenRescheduledAppointment = "HasSeenRescheduledAppointment";
    }
}

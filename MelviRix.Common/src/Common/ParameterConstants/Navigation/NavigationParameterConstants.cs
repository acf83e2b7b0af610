/*
 * Names used for navigation between pages: forced-address and PIN flows, home allotment, bank
 * account and payslip views, plus the job-related country item and the two tab indexes.
 */
namespace MelviRix.Common.Common.ParameterConstants.Navigation
{
    public class NavigationParameterConstants
    {
        public const string IsFromForceAddress = "IsFromForceAddress";
        public const string PageNavigation = "PageNavigation";
        public const string ReplacePinPasswordSelection = "ReplacePinPasswordSelection";
        public const string HomeAllotmentView = "HomeAllotmentView";
        public const string BankAccountDetail = "BankAccountDetail";
        public const string Payslip = "Payslip";
        public const string PINVerification = "PINVerification";

        /// <summary>
        /// Job parameter Constants
        /// </summary>
        public const string CountryItem = "CountryItem";
        /// <summary>
        /// JobTabIndex and ApplicantMainMenuTabIndex are separate texts, one per tab set.
        /// </summary>
        public const string JobTabIndex = "JobTabIndex";
        public const string ApplicantMainMenuTabIndex = "ApplicantMainMenuTabIndex";
    }
}

/*
 * Names for the contact model, the dial-code list and the chosen dial code, plus four IsFrom
 * entries.
 */
namespace MelviRix.Common.Common.ParameterConstants.ContactInformation
{
    public class ContactInformationConstants
    {
        public const string ContactInformationModel = "ContactInformationModel";
        public const string DialCodesModel = "DialCodesModel";
        public const string SelectedDialCode = "SelectedDialCode";
        /// <summary>
        /// The four IsFrom values are distinct texts that differ only in Phone versus MobilePhone
        /// and in the trailing digit.
        /// </summary>
        public const string IsFromPhone1 = "IsFromPhone1";
        public const string IsFromPhone2 = "IsFromPhone2";
        public const string IsFromMobilePhone1 = "IsFromMobilePhone1";
        public const string IsFromMobilePhone2 = "IsFromMobilePhone2";
    }
}

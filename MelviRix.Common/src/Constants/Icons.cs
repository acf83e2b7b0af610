/*
 * Holds single-character string constants, one per named screen item, each written as a Unicode
 * escape. They are const, so their values are copied into every assembly that reads them, and
 * changing one means rebuilding those callers. Several names share the same character, and a
 * change to one of them leaves its partners as they were.
 */
namespace MelviRix.Common.Constants
{
    public static class Icons
    {
        //eye
        public const string eye = "\uf1d4";
        public const string eyeSlash = "\uf1d5";
        //bars
        public const string Bars = "\uf131";
        //Close
        public const string Close = "\uf191";

        //back button
        public const string backButton = "\uf111";
        public const string angleRight = "\uf112";
        //personal details
        public const string personalDetails = "\uf364";

        //payroll
        public const string payroll = "\uf294";

        //experience
        public const string experience = "\uf2f8";

        //documents
        public const string documents = "\uf1fe";

        //language
        public const string language = "\uf219";

        //releasetour
        public const string releasetour = "\uf31b";

        //messaging
        public const string messaging = "\uf1c6";

        //search
        public const string search = "\uf2eb";
        /// <summary>
        /// Holds the same character as BasicInformation and InformationCircle.
        /// </summary>
        public const string information = "\uf24b";
        public const string removeaccount = "\uf34d";
        public const string logout = "\uf2fc";
        /// <summary>
        /// Holds the same character as Edit.
        /// </summary>
        public const string feedback = "\uf1c1";
        public const string attachment = "\uf2aa";
        public const string announcement = "\uf156";
        public const string BotHelp = "\uf1a1";
        public const string privacyPolicy = "\uf360";

        //Change Pin
        public const string ChangePinPassword = "\uf20c";
        public const string Lock = "\uf271";

        //Personal Details
        public const string BasicInformation = "\uf24b";
        /// <summary>
        /// Holds the same character as telephone.
        /// </summary>
        public const string ContactInformation = "\uf2b3";
        public const string AddressInformation = "\uf27d";
        public const string NextOfKin = "\uf220";
        public const string PersonalID = "\uf18E";
        public const string OtherInformation = "\uf1c3";

        //payroll
        public const string Payslips = "\uf363";
        public const string ProvidentFund = "\uf1EA";
        public const string Bank = "\uF12D";
        public const string HomeAllotment = "\uf369";
        /// <summary>
        /// Equal to File, because hex digits in a C# escape are case-insensitive, so uf1EC and
        /// uf1ec are the same character.
        /// </summary>
        public const string SocialSecurity = "\uf1EC";
        public const string Tax = "\uf25E";


        public const string SuccessCheck = "\uf17c";

        public const string Check = "\uf17B";
        public const string FileIcon = "\uf1DF";
        /// <summary>
        /// Holds the same character as personalDetails.
        /// </summary>
        public const string user = "\uf364";
        public const string telephone = "\uf2b3";
        public const string mobile = "\uF293";
        public const string calendar = "\uf15c";
        public const string clear = "\uf34c";
        public const string Bookmark = "\uF14F";
        public const string File = "\uf1ec";
        public const string Edit = "\uf1c1";
        public const string Clock = "\uf18F";
        /// <summary>
        /// Equal to information and BasicInformation; the uppercase B in the escape does not make
        /// it a different character.
        /// </summary>
        public const string InformationCircle = "\uf24B";
        public const string QuestionCircle = "\uf2CC";
        public const string CheckCircle = "\uf17d";
    }
}

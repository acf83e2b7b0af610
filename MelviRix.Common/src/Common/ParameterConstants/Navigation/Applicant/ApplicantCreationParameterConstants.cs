/*
 * Names for the applicant sign-up values: name parts, birth date, nationality, email, certificate,
 * mobile number, password, sex, marital status and a combined model. Each value spells its field
 * name exactly, including ApplicanBirthDate, so a spelling change in either the name or the value
 * breaks that match.
 */
namespace MelviRix.Common.Common.ParameterConstants.Navigation.Applicant
{
    public class ApplicantCreationParameterConstants
    {
        public const string IsApplicantUnique = "IsApplicantUnique";
        public const string ApplicantFirstName = "ApplicantFirstName";
        public const string ApplicantLastName = "ApplicantLastName";
        public const string ApplicantMiddleName = "ApplicantMiddleName";
        public const string ApplicanBirthDate = "ApplicanBirthDate";
        public const string IsNewApplicant = "IsNewApplicant";
        public const string ApplicantNationality = "ApplicantNationality";
        public const string ApplicantCreationModel = "ApplicantCreationModel";
        public const string ApplicantUsernameEmail = "ApplicantUsernameEmail";
        public const string ApplicantHighestCertificateId = "ApplicantHighestCertificateId";
        /// <summary>
        /// The mobile number and its country ID are separate entries, so both have to be supplied
        /// together wherever the number is used.
        /// </summary>
        public const string ApplicantMobileNumber= "ApplicantMobileNumber";
        public const string ApplicantMobileNumberCountryId= "ApplicantMobileNumberCountryId";
        public const string ApplicantPassword= "ApplicantPassword";
        public const string ApplicantSex = "ApplicantSex";
        public const string ApplicantMaritalStatusId = "ApplicantMaritalStatusId";
        public const string IsFromNationalityPopUp = "IsFromNationalityPopUp";
    }
}

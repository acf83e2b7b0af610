using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Models.Applicant.ApplicantCreation
{
    /// <summary>
    /// What the account-creation pages hand on to the pages after them; ApplicantBirthDate is
    /// formatted "MM/dd/yyyy".
    /// </summary>
    public class ApplicantCreationModel
    {
        public int? ApplicantID { get; set; }
        public string ApplicantUsername { get; set; }
        public string ApplicantFirstName { get; set; }
        public string ApplicantMiddleName { get; set; }
        public string ApplicantLastName { get; set; }
        public string ApplicantBirthDate { get; set; }
        public CountryEntity ApplicantNationality { get; set; }
    }
}

/*
 * Result of creating an applicant, carrying an optional status code, numeric ID and GUID string.
 */
namespace MelviRix.Entities.Applicant.ApplicantCreation
{
    public class ApplicantCreationResultEntity :BaseEntity
    {
        #region Properties
        public int? responseStatusCode { get; set; }
        public int? ApplicantID { get; set; }
        public string GUID { get; set; }
        #endregion
    }
}

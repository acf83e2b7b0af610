/*
 * Result of creating an applicant: a status code, the new applicant id, a message and a GUID.
 * JsonProperty fixes each wire key, so renaming a property keeps its JSON key.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantCreation
{
    using Newtonsoft.Json;

    public class ApplicantCreationResultContract : BaseContract
    {
        #region Properties

        [JsonProperty("responseStatusCode")]
        public int? responseStatusCode { get; set; }

        [JsonProperty("applicantID")]
        public int? ApplicantID { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("GUID")]
        public string GUID { get; set; }

        #endregion

    }
}

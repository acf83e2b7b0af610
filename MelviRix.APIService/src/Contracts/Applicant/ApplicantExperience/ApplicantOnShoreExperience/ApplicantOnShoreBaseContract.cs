/*
 * Base for on-shore experience records. It adds a nullable service id to BaseContract, and that id
 * is read under its own property name.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreBaseContract : BaseContract
    {
        #region Properties

        public int? OnShoreServiceId { get; set; }

        #endregion
    }
}

/*
 * One on-shore experience entry in ApplicantRootOnShoreExperiencesContract, and it inherits
 * OnShoreServiceId. Both dates are nullable, so a missing date deserializes as null rather than
 * DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreContract : ApplicantOnShoreBaseContract
    {
        #region Properties

        public string Position { get; set; }

        public string Company { get; set; }

        public DateTime? ServiceDateTo { get; set; }

        public DateTime? ServiceDateFrom { get; set; }

        #endregion

    }
}

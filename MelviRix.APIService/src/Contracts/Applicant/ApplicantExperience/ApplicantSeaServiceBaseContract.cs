/*
 * Base for sea-service records; it adds a nullable service id to BaseContract.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceBaseContract : BaseContract
    {
        #region Properties

        public int? ServiceId { get; set; }

        #endregion

    }
}

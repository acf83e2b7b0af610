/*
 * Shared base for job contracts; it adds a nullable ID to BaseContract.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class JobBaseContract : BaseContract
    {
        #region Properties

        public int? ID { get; set; }

        #endregion

    }
}

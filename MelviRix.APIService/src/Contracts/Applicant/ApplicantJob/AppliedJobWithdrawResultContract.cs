/*
 * Result type for withdrawing an application; its Properties region is empty.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class AppliedJobWithdrawResultContract : BaseContract
    {
        #region Properties

        #endregion
    }
}

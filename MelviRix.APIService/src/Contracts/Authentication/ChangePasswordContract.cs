/*
 * Change-password contract; its Properties region is empty, so it adds nothing to BaseContract.
 */
namespace MelviRix.APIService.Contracts.Authentication
{
    public class ChangePasswordContract : BaseContract
    {
        #region Properties

        #endregion

    }
}

/*
 * User profile response codes; ApplicantDuplicateUsername is 13, the same number as
 * ApplicantStandardResponseEnum.ApplicantUsernameExist.
 */
namespace MelviRix.Common.Common.ApiResponse
{
    public enum UserProfileResponse
    {
        DuplicateUsername = 10,
        ApplicantDuplicateUsername = 13
    }
}

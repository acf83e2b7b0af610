/*
 * Applicant API outcomes: 0 means OK, and the username, applicant, password and database
 * conditions use 13 to 16.
 */
namespace MelviRix.Common.Common.ApiResponse
{
    public enum ApplicantStandardResponseEnum
    {
        OK = 0,
        ApplicantUsernameExist = 13,
        ApplicantExist = 14,
        ApplicantPasswordExist = 15,
        DBerror = 16
    }
}

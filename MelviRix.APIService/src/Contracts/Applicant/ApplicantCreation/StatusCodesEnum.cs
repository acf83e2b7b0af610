namespace MelviRix.APIService.Contracts.Applicant.ApplicantCreation
{
    /// <summary>
    /// Status codes of the applicant creation calls; NoInternetConnection is set on the client
    /// when there is no connection.
    /// </summary>
    public enum StatusCodesEnum
    {
        Success = 0,
        Failed = 1,
        NoInternetConnection = 2,
        ApplicantInputtedEmailAlreadyExisted = 13,
        ApplicantPositionCategoryDoesNotExisted = 17,
        ApplicantVerificationCodeInvalidMaxFailedAttemptsReached = 18
    }
}

namespace MelviRix.Entities.Applicant.ApplicantCreation
{
    /// <summary>
    /// The one failure each applicant creation step reports apart from Failed and
    /// NoInternetConnection; the values are the server's.
    /// </summary>
    public enum ApplicantCreateStatusCodes
    {
        VerificationCodeInvalidMaxFailedAttemptsReached = 18
    }

    public enum ApplicantBasicInformationStatusCodes
    {
        PositionCategoryDoesNotExisted = 17
    }

    public enum ApplicantUsernameStatusCodes
    {
        InputtedEmailAlreadyExisted = 13
    }
}

namespace MelviRix.Common.Common.ItemConstants
{
    /// <summary>
    /// Value 6 is skipped, so a 6 casts to an unnamed member.
    /// </summary>
    public enum ApplicantJobStatusEnum
    {
        ApplicationSent = 1,
        Reserved = 2,
        PendingFurther = 3,
        RejectedPending = 4,
        RejectedApplicant = 5,
        Cancelled = 7,
        PendingMoved = 8,
        // The job pages' name for the pending status, the one an applicant may still withdraw
        // from. It shares the last value, so the status labels, matched by position, keep theirs.
        Potential = PendingMoved
    };
}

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
        PendingMoved = 8
    };
}

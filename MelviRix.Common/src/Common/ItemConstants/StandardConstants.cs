/*
 * Fixed limits, plus two dates computed once when the class is first used and then kept for the
 * life of the process.
 */
using System;

namespace MelviRix.Common.Common.ItemConstants
{
    public class StandardConstants
    {
        public const int MinimumStandardPasswordLength = 6;
        public const int BirthDateMinimum = -18;
        /// <summary>
        /// If that year is Y, the value is midnight on 1 January of Y−18; it is not recalculated
        /// when the year changes.
        /// </summary>
        public static readonly DateTime StandardDateTime = new DateTime(DateTime.Now.AddYears(BirthDateMinimum).Year, 1, 1);
        public const int AppointmentCommentEditorTextMaxLength = 250;
        public const int PreviousDay = -1;
        public static readonly DateTime DefaultMaxDateApplicantRegistration = DateTime.Now.AddDays(PreviousDay);
    }
}

/*
 * Names used by the job screens: where a page was opened from, the rank container and chosen rank,
 * an ID and whether applying is allowed.
 */
namespace MelviRix.Common.Common.ParameterConstants.Navigation.Applicant
{
    public class ApplicantJobParameterConstants
    {
        public const string IsFromJob = "IsFromJob";
        public const string RanksContainer = "RanksContainer";
        public const string IsFrom = "IsFrom";
        public const string SelectedRank = "SelectedRank";
        /// <summary>
        /// ID has the same text as PersonalIDConstants.ID.
        /// </summary>
        public const string ID = "ID";
        public const string IsFromJobBoard = "IsFromJobBoard";
        public const string IsFromRecommendedJob = "IsFromRecommendedJob";
        public const string IsFromApplicationJob = "IsFromApplicationJob";
        public const string IsFromSearchPopUp = "IsFromSearchPopUp";
        public const string CanApply = "CanApply";
    }
}

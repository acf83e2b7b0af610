/*
 * Holds ID, the same text as ApplicantJobParameterConstants.ID.
 */
namespace MelviRix.Common.Common.ParameterConstants.UserProfile.PersonalID
{
    public class PersonalIDConstants
    {
        public const string ID = "ID";
    }
}

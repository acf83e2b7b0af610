/*
 * Four names. Relationship and IsPrimary drop the HomeAllotment prefix their field names carry, so
 * their text is the bare word.
 */
namespace MelviRix.Common.Common.ParameterConstants.HomeAllotment
{
    public class HomeAllotmentConstants
    {
        public const string HomeAllotmentID = "HomeAllotmentID";
        public const string HomeAllotmentItem = "HomeAllotmentItem";
        public const string HomeAllotmentRelationship = "Relationship";
        public const string HomeAllotmentIsPrimary = "IsPrimary";
    }
}

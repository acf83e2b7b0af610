/*
 * Pairs a family relationship ID with its display name.
 */
namespace MelviRix.Entities.SeafarerProfile
{
    public class FamilyRelationshipEntity
    {
        public int FamilyRelationshipID { get; set; }
        public string FamilyRelationship { get; set; }
    }
}

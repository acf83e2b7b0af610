/*
 * Describes one allotment recipient by name, relation text, amount as a string and relationship
 * identifier, with the ID from BaseModel.
 */
namespace MelviRix.Models.HomeAllotment
{
    public class HomeAllotmentModel : BaseModel
    {
		public string Name { get; set; }
		public string Relation { get; set; }
		public string Money { get; set; }
		public int FamilyRelationshipID { get; set; }
	}
}

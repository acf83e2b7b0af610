/*
 * Describes one next-of-kin row for a list: a name and two phone numbers, each with its own icon,
 * plus relationship and country identifiers, a display order, a flag for the phone info, and a
 * nullable NextOfKinID alongside the non-nullable ID, which is 0 when unset.
 */
namespace MelviRix.Models.NextOfKin
{
    public class NextOfKinModel
    {
        public int ID { get; set; }

        public string IconName { get; set; }
        public string IconTelephone { get; set; }
        public string IconPhone { get; set; }


        public string Name { get; set; }
        public string TelephoneNumber { get; set; }
        public string PhoneNumber { get; set; }
        public int FamilyRelationshipID { get; set; }
        public int CountryID { get; set; }

        public bool ContactPhoneInfoIsInvisible { get; set; }

        public int Order { get; set; }
        public int? NextOfKinID { get; set; }
        public string FamilyRelationshipDisplay { get; set; }
    }
}

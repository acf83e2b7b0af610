/*
 * Holds one next of kin as the service returns it, with every field as text; the mapping profile
 * copies it by member name onto NextOfKinDetailsEntity, in that direction only.
 */
namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    /// <summary>
    /// One next of kin as display text: relationship, country and the yes/no flags come as names.
    /// </summary>
    public class NextOfKinDetailsContract : BaseContract
    {
        public string Firstname { get; set; }
        public string Middlename { get; set; }
        public string Lastname { get; set; }
        /// <summary>
        /// Members are matched by name onto NextOfKinDetailsEntity, so renaming one here leaves the
        /// entity's property at its default.
        /// </summary>
        public string FamilyRelationship { get; set; }
        public string Sex { get; set; }
        public string BirthDate { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string PostOffice { get; set; }
        public string ZipCode { get; set; }
        public string HasHealthInsurance { get; set; }
        public string IsPensionBeneficiary { get; set; }
    }
}
